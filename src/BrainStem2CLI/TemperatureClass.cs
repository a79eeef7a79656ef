namespace Jalrevan.BrainStem2CLI
{
	using Jalrevan.BrainStem;

	public unsafe partial class TemperatureClass : EntityClass
	{
		private Jalrevan.BrainStem.TemperatureClass* _pEntity;
		private Jalrevan.BrainStem.TemperatureClass* _rEntity;

		// Owns a new native entity, to be bound with init.
		public TemperatureClass()
		{
			_pEntity = NativeHeap.New<Jalrevan.BrainStem.TemperatureClass>();
			_rEntity = _pEntity;
		}

		// Refers to an entity inside a device's native object, which the device owns.
		internal TemperatureClass(Jalrevan.BrainStem.TemperatureClass* entity)
		{
			_rEntity = entity;
		}

		public void init(ModuleClass module, byte index)
		{
			// Binding the native entity must precede base.init, which records type 33; this class
			// adds no commands of its own.
			NativeModule.pModule_BrainStem_init(_rEntity, module.getModule(), index);
			base.init(module, 33, index);
		}

		private void Destroy()
		{
			FinalizeEntity();
		}

		// Frees the native entity only if this wrapper owns it, and only once.
		private void FinalizeEntity()
		{
			NativeHeap.Delete(_pEntity);
			_pEntity = null;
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
