namespace Jalrevan.BrainStem2CLI
{
	using System;

	using Jalrevan.BrainStem;

	public unsafe partial class RelayClass : EntityClass
	{
		private Jalrevan.BrainStem.RelayClass* _pEntity;
		private Jalrevan.BrainStem.RelayClass* _rEntity;

		// Owns a new native entity, to be bound with init.
		public RelayClass()
		{
			_pEntity = NativeHeap.New<Jalrevan.BrainStem.RelayClass>();
			_rEntity = _pEntity;
		}

		// Refers to an entity inside a device's native object, which the device owns.
		internal RelayClass(Jalrevan.BrainStem.RelayClass* entity)
		{
			_rEntity = entity;
		}

		public void init(ModuleClass module, byte index)
		{
			// The native binding comes first, then the base records type 34 with the same index.
			NativeModule.pModule_BrainStem_init(_rEntity, module.getModule(), index);
			base.init(module, 34, index);
		}

		// setEnable
		public aErr setEnable(byte enable)
		{
			aErr result = (aErr)NativeModule.pModule_relay_setEnable(_rEntity, enable);
			// Prevents this object being finalized while the native call still uses _rEntity.
			System.GC.KeepAlive(this);
			return result;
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
			// Either path ends in base.Dispose through finally, even when native teardown throws.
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
