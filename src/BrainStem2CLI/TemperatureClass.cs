namespace Jalrevan.BrainStem2CLI
{
	using Jalrevan.BrainStem;

	public unsafe partial class TemperatureClass : EntityClass
	{
		private Jalrevan.BrainStem.TemperatureClass* _pEntity;
		private Jalrevan.BrainStem.TemperatureClass* _rEntity;

		public void init(ModuleClass module, byte index)
		{
			// Binding the native entity must precede base.init, which records type 33; this class
			// adds no commands of its own.
			NativeModule.pModule_BrainStem_init(_rEntity, module.getModule(), index);
			base.init(module, 33, index);
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			// Destroy on explicit disposal, FinalizeEntity from the finalizer, then base.Dispose
			// in finally.
			if (disposing)
			{
				try
				{
				Destroy();
				} finally { base.Dispose(true); }
			}
			else
			{
				try
				{
				FinalizeEntity();
				} finally { base.Dispose(false); }
			}
		}
	}
}
