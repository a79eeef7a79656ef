namespace Jalrevan.BrainStem2CLI
{
	using System;

	using Jalrevan.BrainStem;

	public unsafe partial class SignalClass : EntityClass
	{
		private Jalrevan.BrainStem.SignalClass* _pEntity;
		private Jalrevan.BrainStem.SignalClass* _rEntity;

		// Owns a new native entity, to be bound with init.
		public SignalClass()
		{
			_pEntity = NativeHeap.New<Jalrevan.BrainStem.SignalClass>();
			_rEntity = _pEntity;
		}

		// Refers to an entity inside a device's native object, which the device owns.
		internal SignalClass(Jalrevan.BrainStem.SignalClass* entity)
		{
			_rEntity = entity;
		}

		public void init(ModuleClass module, byte index)
		{
			// Native binding precedes base.init with type 14 and the same module and index.
			NativeModule.pModule_BrainStem_init(_rEntity, module.getModule(), index);
			base.init(module, 14, index);
		}

		// setEnable
		public aErr setEnable(byte enable)
		{
			aErr result = (aErr)NativeModule.pModule_signal_setEnable(_rEntity, enable);
			// Keeps this object reachable until the native call completes.
			System.GC.KeepAlive(this);
			return result;
		}

		// setInvert
		public aErr setInvert(byte invert)
		{
			aErr result = (aErr)NativeModule.pModule_signal_setInvert(_rEntity, invert);
			System.GC.KeepAlive(this);
			return result;
		}

		// setT3Time
		public aErr setT3Time(uint t3_nsec)
		{
			// The time is in nanoseconds as a uint, so the largest value is about 4.29 seconds.
			aErr result = (aErr)NativeModule.pModule_signal_setT3Time(_rEntity, t3_nsec);
			System.GC.KeepAlive(this);
			return result;
		}

		// setT2Time
		public aErr setT2Time(uint t2_nsec)
		{
			aErr result = (aErr)NativeModule.pModule_signal_setT2Time(_rEntity, t2_nsec);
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
			// Explicit disposal destroys the native entity; the finalizer only finalizes it;
			// base.Dispose runs in finally either way.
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
