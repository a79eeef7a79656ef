namespace Jalrevan.BrainStem2CLI
{
	using System;

	using Jalrevan.BrainStem;

	public unsafe partial class TimerClass : EntityClass
	{
		private Jalrevan.BrainStem.TimerClass* _pEntity;
		private Jalrevan.BrainStem.TimerClass* _rEntity;

		// Owns a new native entity, to be bound with init.
		public TimerClass()
		{
			_pEntity = NativeHeap.New<Jalrevan.BrainStem.TimerClass>();
			_rEntity = _pEntity;
		}

		// Refers to an entity inside a device's native object, which the device owns.
		internal TimerClass(Jalrevan.BrainStem.TimerClass* entity)
		{
			_rEntity = entity;
		}

		public void init(ModuleClass module, byte index)
		{
			// Native binding first, then the base records type 79 and the index.
			NativeModule.pModule_BrainStem_init(_rEntity, module.getModule(), index);
			base.init(module, 79, index);
		}

		/// <summary>
		/// The duration is in microseconds as a uint, so the longest is about 4295 seconds, roughly
		/// 71.6 minutes.
		/// </summary>
		public aErr setExpiration(uint usecDuration)
		{
			aErr result = (aErr)NativeModule.pModule_timer_setExpiration(_rEntity, usecDuration);
			// Prevents finalization from freeing _rEntity while the native call runs.
			System.GC.KeepAlive(this);
			return result;
		}

		public aErr setMode(byte mode)
		{
			aErr result = (aErr)NativeModule.pModule_timer_setMode(_rEntity, mode);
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
			// base.Dispose runs in finally on both paths, even when native teardown throws.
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
