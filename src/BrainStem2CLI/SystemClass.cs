/*
 * Wraps a native system entity of a device module so managed code can set its router, heartbeat,
 * LED, boot slot, power and link settings, and can save, reset, restore factory defaults or log
 * events. The public constructor allocates an entity that this wrapper owns, while the internal
 * one points at an entity held inside a device's native object. init binds the native entity to a
 * module and index. Every setter then passes _rEntity to a NativeModule function and casts the
 * integer result to aErr.
 */
namespace Jalrevan.BrainStem2CLI
{
	using System;

	using Jalrevan.BrainStem;

	public unsafe partial class SystemClass : EntityClass
	{
		/// <summary>
		/// Non-null only when this wrapper allocated the entity itself; it is read only to free
		/// that entity.
		/// </summary>
		private Jalrevan.BrainStem.SystemClass* _pEntity;
		/// <summary>
		/// Every native call uses this pointer, whether the entity is owned or borrowed.
		/// </summary>
		private Jalrevan.BrainStem.SystemClass* _rEntity;

		// Owns a new native entity, to be bound with init.
		public SystemClass()
		{
			_pEntity = NativeHeap.New<Jalrevan.BrainStem.SystemClass>();
			_rEntity = _pEntity;
		}

		// Refers to an entity inside a device's native object, which the device owns.
		internal SystemClass(Jalrevan.BrainStem.SystemClass* entity)
		{
			// _pEntity stays null here, so FinalizeEntity has no owned pointer to free for a
			// borrowed entity.
			_rEntity = entity;
		}

		public void init(ModuleClass module, byte index)
		{
			NativeModule.pModule_BrainStem_init(_rEntity, module.getModule(), index);
			// The native entity is bound first; then the managed base records the module, the code
			// 3 and the index.
			base.init(module, 3, index);
		}

		// Set/Get Router
		public aErr setRouter(byte address)
		{
			aErr result = (aErr)NativeModule.pModule_system_setRouter(_rEntity, address);
			// Keeps this wrapper reachable until the native call returns, so the finalizer cannot
			// free _pEntity in the middle of the call.
			System.GC.KeepAlive(this);
			return result;
		}

		// Set/Get Heartbeat
		public aErr setHBInterval(byte interval)
		{
			aErr result = (aErr)NativeModule.pModule_system_setHBInterval(_rEntity, interval);
			System.GC.KeepAlive(this);
			return result;
		}

		// Led Enable
		public aErr setLED(byte ledOn)
		{
			aErr result = (aErr)NativeModule.pModule_system_setLED(_rEntity, ledOn);
			System.GC.KeepAlive(this);
			return result;
		}

		// Led Max Brightness setting
		public aErr setLEDMaxBrightness(byte brightness)
		{
			aErr result = (aErr)NativeModule.pModule_system_setLEDMaxBrightness(_rEntity, brightness);
			System.GC.KeepAlive(this);
			return result;
		}

		// Boot slot setting
		public aErr setBootSlot(byte slot)
		{
			aErr result = (aErr)NativeModule.pModule_system_setBootSlot(_rEntity, slot);
			System.GC.KeepAlive(this);
			return result;
		}

		// System save used to save the settings.
		public aErr save()
		{
			aErr result = (aErr)NativeModule.pModule_system_save(_rEntity);
			System.GC.KeepAlive(this);
			return result;
		}

		// Reset Device
		public aErr reset()
		{
			aErr result = (aErr)NativeModule.pModule_system_reset(_rEntity);
			System.GC.KeepAlive(this);
			return result;
		}

		// Log Events
		public aErr logEvents()
		{
			aErr result = (aErr)NativeModule.pModule_system_logEvents(_rEntity);
			System.GC.KeepAlive(this);
			return result;
		}

		public aErr setModuleSoftwareOffset(byte address)
		{
			aErr result = (aErr)NativeModule.pModule_system_setModuleSoftwareOffset(_rEntity, address);
			System.GC.KeepAlive(this);
			return result;
		}

		public aErr routeToMe(byte enable)
		{
			aErr result = (aErr)NativeModule.pModule_system_routeToMe(_rEntity, enable);
			System.GC.KeepAlive(this);
			return result;
		}

		public aErr setPowerLimitMax(uint power)
		{
			aErr result = (aErr)NativeModule.pModule_system_setPowerLimitMax(_rEntity, power);
			System.GC.KeepAlive(this);
			return result;
		}

		public aErr setInputPowerBehavior(byte behavior)
		{
			aErr result = (aErr)NativeModule.pModule_system_setInputPowerBehavior(_rEntity, behavior);
			System.GC.KeepAlive(this);
			return result;
		}

		public aErr resetDeviceToFactoryDefaults()
		{
			aErr result = (aErr)NativeModule.pModule_system_resetDeviceToFactoryDefaults(_rEntity);
			System.GC.KeepAlive(this);
			return result;
		}

		public aErr setLinkInterface(byte linkInterface)
		{
			aErr result = (aErr)NativeModule.pModule_system_setLinkInterface(_rEntity, linkInterface);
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
			// After the delete, a second Dispose or a later finalizer sees null rather than a
			// freed pointer.
			_pEntity = null;
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			// The explicit path runs through Destroy and the finalizer path calls FinalizeEntity
			// directly. Both end in base.Dispose inside finally, so base cleanup still runs if
			// freeing throws.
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
