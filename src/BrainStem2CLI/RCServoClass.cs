namespace Jalrevan.BrainStem2CLI
{
	using System;

	using Jalrevan.BrainStem;

	public unsafe partial class RCServoClass : EntityClass
	{
		/// <summary>
		/// Only _rEntity is used by the calls below.
		/// </summary>
		private Jalrevan.BrainStem.RCServoClass* _pEntity;
		private Jalrevan.BrainStem.RCServoClass* _rEntity;

		// Owns a new native entity, to be bound with init.
		public RCServoClass()
		{
			_pEntity = NativeHeap.New<Jalrevan.BrainStem.RCServoClass>();
			_rEntity = _pEntity;
		}

		// Refers to an entity inside a device's native object, which the device owns.
		internal RCServoClass(Jalrevan.BrainStem.RCServoClass* entity)
		{
			_rEntity = entity;
		}

		public void init(ModuleClass module, byte index)
		{
			// Binds the native entity before the base records module, type 13 and index.
			NativeModule.pModule_BrainStem_init(_rEntity, module.getModule(), index);
			base.init(module, 13, index);
		}

		// setEnable
		public aErr setEnable(byte enable)
		{
			aErr result = (aErr)NativeModule.pModule_rcservo_setEnable(_rEntity, enable);
			// Holds this object alive across the native call so finalization cannot free _rEntity
			// mid-call.
			System.GC.KeepAlive(this);
			return result;
		}

		// setPosition
		public aErr setPosition(byte position)
		{
			aErr result = (aErr)NativeModule.pModule_rcservo_setPosition(_rEntity, position);
			System.GC.KeepAlive(this);
			return result;
		}

		// setReverse
		public aErr setReverse(byte reverse)
		{
			aErr result = (aErr)NativeModule.pModule_rcservo_setReverse(_rEntity, reverse);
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

		/// <summary>
		/// Allows corrupted-state exceptions from native teardown to be seen here.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			// Destroy on explicit disposal, FinalizeEntity from the finalizer; base.Dispose always
			// runs in finally.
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
