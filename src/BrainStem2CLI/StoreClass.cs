namespace Jalrevan.BrainStem2CLI
{
	using System;

	using Jalrevan.BrainStem;

	public unsafe partial class StoreClass : EntityClass
	{
		private Jalrevan.BrainStem.StoreClass* _pEntity;
		private Jalrevan.BrainStem.StoreClass* _rEntity;

		// Owns a new native entity, to be bound with init.
		public StoreClass()
		{
			_pEntity = NativeHeap.New<Jalrevan.BrainStem.StoreClass>();
			_rEntity = _pEntity;
		}

		// Refers to an entity inside a device's native object, which the device owns.
		internal StoreClass(Jalrevan.BrainStem.StoreClass* entity)
		{
			_rEntity = entity;
		}

		public void init(ModuleClass module, byte index)
		{
			// Binds natively first, then the base records type 77 and the index.
			NativeModule.pModule_BrainStem_init(_rEntity, module.getModule(), index);
			base.init(module, 77, index);
		}

		// Slot Enable
		public aErr slotEnable(byte slot)
		{
			aErr result = (aErr)NativeModule.pModule_store_slotEnable(_rEntity, slot);
			// Stops finalization from releasing _rEntity during the native call.
			System.GC.KeepAlive(this);
			return result;
		}

		// Slot Disable
		public aErr slotDisable(byte slot)
		{
			aErr result = (aErr)NativeModule.pModule_store_slotDisable(_rEntity, slot);
			System.GC.KeepAlive(this);
			return result;
		}

		// Slot Lock
		public aErr setSlotLocked(byte slot, byte @lock)
		{
			aErr result = (aErr)NativeModule.pModule_store_setSlotLocked(_rEntity, slot, @lock);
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
			// base.Dispose runs in finally on both paths, so base cleanup happens even if Destroy
			// or FinalizeEntity throws.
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
