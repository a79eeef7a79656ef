namespace Jalrevan.BrainStem2CLI
{
	using System;

	using Jalrevan.BrainStem;

	public unsafe partial class RailClass : EntityClass
	{
		/// <summary>
		/// Points to the native entity; every call in this class goes through _rEntity, and
		/// _pEntity is read only to free an entity this wrapper owns.
		/// </summary>
		private Jalrevan.BrainStem.RailClass* _pEntity;
		private Jalrevan.BrainStem.RailClass* _rEntity;

		// Owns a new native entity, to be bound with init.
		public RailClass()
		{
			_pEntity = NativeHeap.New<Jalrevan.BrainStem.RailClass>();
			_rEntity = _pEntity;
		}

		// Refers to an entity inside a device's native object, which the device owns.
		internal RailClass(Jalrevan.BrainStem.RailClass* entity)
		{
			_rEntity = entity;
		}

		public void init(ModuleClass module, byte index)
		{
			// The native entity must be bound to the module before base.init records the same
			// module, so both sides agree on module and index.
			NativeModule.pModule_BrainStem_init(_rEntity, module.getModule(), index);
			// 32 is the entity type passed to the base; the index selects which rail of that type.
			base.init(module, 32, index);
		}

		// setCurrent
		public aErr setCurrentSetpoint(int microamps)
		{
			aErr result = (aErr)NativeModule.pModule_ioCurrent_setCurrent(_rEntity, microamps);
			// Keeps this object alive until the native call returns, so a finalizer cannot release
			// _rEntity while it is still in use.
			System.GC.KeepAlive(this);
			return result;
		}

		// setCurrentLimit
		public aErr setCurrentLimit(int microamps)
		{
			aErr result = (aErr)NativeModule.pModule_ioCurrent_setCurrentLimit(_rEntity, microamps);
			System.GC.KeepAlive(this);
			return result;
		}

		// setEnable
		public aErr setEnable(byte enable)
		{
			aErr result = (aErr)NativeModule.pModule_ioCurrent_setEnable(_rEntity, enable);
			System.GC.KeepAlive(this);
			return result;
		}

		// setVoltage
		public aErr setVoltageSetpoint(int microvolts)
		{
			// Values are in microvolts, so an int tops out near 2147 volts; callers must scale
			// from volts before calling.
			aErr result = (aErr)NativeModule.pModule_rail_setVoltage(_rEntity, microvolts);
			System.GC.KeepAlive(this);
			return result;
		}

		// setVoltageMinLimit
		public aErr setVoltageMinLimit(int microvolts)
		{
			aErr result = (aErr)NativeModule.pModule_rail_setVoltageMinLimit(_rEntity, microvolts);
			System.GC.KeepAlive(this);
			return result;
		}

		// setVoltageMaxLimit
		public aErr setVoltageMaxLimit(int microvolts)
		{
			aErr result = (aErr)NativeModule.pModule_rail_setVoltageMaxLimit(_rEntity, microvolts);
			System.GC.KeepAlive(this);
			return result;
		}

		// setPower
		public aErr setPowerSetpoint(int microwatts)
		{
			aErr result = (aErr)NativeModule.pModule_rail_setPower(_rEntity, microwatts);
			System.GC.KeepAlive(this);
			return result;
		}

		// setPowerLimit
		public aErr setPowerLimit(int microwatts)
		{
			aErr result = (aErr)NativeModule.pModule_rail_setPowerLimit(_rEntity, microwatts);
			System.GC.KeepAlive(this);
			return result;
		}

		// setResistance
		public aErr setResistanceSetpoint(int microohms)
		{
			aErr result = (aErr)NativeModule.pModule_rail_setResistance(_rEntity, microohms);
			System.GC.KeepAlive(this);
			return result;
		}

		// setKelvinSensingEnable
		public aErr setKelvinSensingEnable(byte enable)
		{
			aErr result = (aErr)NativeModule.pModule_rail_setKelvinSensingEnable(_rEntity, enable);
			System.GC.KeepAlive(this);
			return result;
		}

		// setOperationalMode
		public aErr setOperationalMode(byte mode)
		{
			aErr result = (aErr)NativeModule.pModule_rail_setOperationalMode(_rEntity, mode);
			System.GC.KeepAlive(this);
			return result;
		}

		// clearFaults
		public aErr clearFaults()
		{
			aErr result = (aErr)NativeModule.pModule_rail_clearFaults(_rEntity);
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
		/// Lets a corrupted-state exception thrown by native teardown reach this method instead of
		/// bypassing it.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			// Explicit disposal destroys the native entity; the finalizer path only finalizes it,
			// and in both cases the base is disposed afterwards even if teardown throws.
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
