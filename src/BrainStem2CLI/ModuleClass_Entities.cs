/*
 * Wraps native BrainStem entities and devices for managed callers. USBSystemClass either allocates
 * and owns its native entity or refers to one embedded in a device's native object. After init
 * binds it to a module and index, each setter passes one value to a native call and returns that
 * call's error code. MTMDAQ1 and MTMDAQ2 each allocate one native device object and build
 * non-owning wrappers at fixed byte offsets into it: the module at its start, then the analog,
 * app, digital, I2C, pointer, store, system and timer entities. Explicit disposal or finalization
 * frees the native memory each class allocated.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Jalrevan.BrainStem;

namespace Jalrevan.BrainStem2CLI
{
	public partial class USBSystemClass : EntityClass
	{
		/// <summary>
		/// Native entity this wrapper owns, if it made one; only DisposeNativeResources reads it, to
		/// free it.
		/// </summary>
		private unsafe Jalrevan.BrainStem.USBSystemClass* _pEntity;

		/// <summary>
		/// Every native call goes through this pointer. It equals _pEntity when the wrapper owns
		/// its entity, and otherwise points at the entity embedded in a device's object.
		/// </summary>
		private unsafe Jalrevan.BrainStem.USBSystemClass* _rEntity;

		/// <summary>
		/// Owns a new native entity, to be bound with init.
		/// </summary>
		public unsafe USBSystemClass()
		{
			_pEntity = NativeHeap.New<Jalrevan.BrainStem.USBSystemClass>();
			// Both constructors set _rEntity, so calls use the same code path whether or not this
			// wrapper owns the entity.
			_rEntity = _pEntity;
		}

		/// <summary>
		/// Refers to an entity inside a device's native object, such as a hub, which the device
		/// owns.
		/// </summary>
		internal unsafe USBSystemClass(Jalrevan.BrainStem.USBSystemClass* entity)
		{
			_rEntity = entity;
		}

		/// <summary>
		/// First binds the native entity to the module's native object at the given index, then
		/// passes the same module and index to the base init overload. Call this before any setter.
		/// </summary>
		public unsafe void init(ModuleClass module, byte index)
		{
			Jalrevan.BrainStem.USBSystemClass* value = _rEntity;
			global::Jalrevan.BrainStem.Module* modulePtr = module.getModule();
			global::Module1.bwn(value, modulePtr, index);
			init(module, 38, index);
		}

		public unsafe aErr setUpstream(byte port)
		{
			// Each setter follows this pattern: pass the value to the native call unchanged, with
			// no range check on the managed side, and cast the native error code to the managed
			// aErr.
			global::aErr val = global::Module1.bwp(_rEntity, port);
			// Keeps this wrapper reachable until the native call returns, so collection cannot run
			// its cleanup and free the owned entity while the call is still using it.
			GC.KeepAlive(this);
			return (aErr)val;
		}

		public unsafe aErr setEnumerationDelay(uint msDelay)
		{
			global::aErr val = global::Module1.bwr(_rEntity, msDelay);
			GC.KeepAlive(this);
			return (aErr)val;
		}

		public unsafe aErr setEnabledList(uint enabledList)
		{
			global::aErr val = global::Module1.bwu(_rEntity, enabledList);
			GC.KeepAlive(this);
			return (aErr)val;
		}

		public unsafe aErr setPowerBehavior(byte behavior)
		{
			global::aErr val = global::Module1.bwz(_rEntity, behavior);
			GC.KeepAlive(this);
			return (aErr)val;
		}

		public unsafe aErr setDataRoleBehavior(byte behavior)
		{
			global::aErr val = global::Module1.bxd(_rEntity, behavior);
			GC.KeepAlive(this);
			return (aErr)val;
		}

		public unsafe aErr setSelectorMode(byte mode)
		{
			global::aErr val = global::Module1.bxh(_rEntity, mode);
			GC.KeepAlive(this);
			return (aErr)val;
		}

		public unsafe aErr setUpstreamHS(byte port)
		{
			global::aErr val = global::Module1.bxj(_rEntity, port);
			GC.KeepAlive(this);
			return (aErr)val;
		}

		public unsafe aErr setUpstreamSS(byte port)
		{
			global::aErr val = global::Module1.bxl(_rEntity, port);
			GC.KeepAlive(this);
			return (aErr)val;
		}

		public unsafe aErr setOverride(uint overrides)
		{
			// The override bits are passed through as one uint. Any meaning of individual bits is
			// decided on the native side.
			global::aErr val = global::Module1.bxn(_rEntity, overrides);
			GC.KeepAlive(this);
			return (aErr)val;
		}

		public unsafe aErr setDataHSMaxDatarate(uint datarate)
		{
			global::aErr val = global::Module1.bxo(_rEntity, datarate);
			GC.KeepAlive(this);
			return (aErr)val;
		}

		public unsafe aErr setDataSSMaxDatarate(uint datarate)
		{
			global::aErr val = global::Module1.bxq(_rEntity, datarate);
			GC.KeepAlive(this);
			return (aErr)val;
		}

		/// <summary>
		/// This class holds no managed state of its own, so explicit disposal also ends in freeing
		/// the native entity.
		/// </summary>
		private void DisposeManagedResources()
		{
			DisposeNativeResources();
		}

		/// <summary>
		/// Frees the native entity only if this wrapper owns it, and only once.
		/// </summary>
		private unsafe void DisposeNativeResources()
		{
			NativeHeap.Delete(_pEntity);
			_pEntity = null;
		}

		/// <summary>
		/// On both branches, base.Dispose sits in a finally block, so the base class still cleans
		/// up if freeing the native entity throws.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeManagedResources();
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
			else
			{
				try
				{
					DisposeNativeResources();
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
		}
	}
	public partial class MTMDAQ1 : IDisposable
	{
		/// <summary>
		/// These wrappers point into the memory behind _aMTMDAQ1 and do not own it, so they are
		/// only usable while that block is alive.
		/// </summary>
		private ModuleClass _module;
		private AnalogClass[] _analog;
		private AppClass[] _app;
		private DigitalClass[] _digital;
		private I2CClass[] _i2c;
		private PointerClass[] _pointer;
		private StoreClass[] _store;
		private SystemClass _system;
		private TimerClass[] _timer;
		private unsafe aMTMDAQ1* _aMTMDAQ1;

		/// <summary>
		/// Creates the native device object and lays the wrappers over it.
		/// </summary>
		public unsafe MTMDAQ1()
		{
			// Allocate first, because init computes every wrapper address from this pointer.
			_aMTMDAQ1 = NativeHeap.New<aMTMDAQ1>();
			init();
		}

		~MTMDAQ1()
		{
			Dispose(false);
		}

		public ModuleClass module
		{
			get
			{
				return _module;
			}
			// Replacing a wrapper here only swaps the managed reference. The native device object
			// is left unchanged.
			set
			{
				_module = value;
			}
		}

		public AnalogClass[] analog
		{
			get
			{
				return _analog;
			}
			set
			{
				_analog = value;
			}
		}

		public AppClass[] app
		{
			get
			{
				return _app;
			}
			set
			{
				_app = value;
			}
		}

		public DigitalClass[] digital
		{
			get
			{
				return _digital;
			}
			set
			{
				_digital = value;
			}
		}

		public I2CClass[] i2c
		{
			get
			{
				return _i2c;
			}
			set
			{
				_i2c = value;
			}
		}

		public PointerClass[] pointer
		{
			get
			{
				return _pointer;
			}
			set
			{
				_pointer = value;
			}
		}

		public StoreClass[] store
		{
			get
			{
				return _store;
			}
			set
			{
				_store = value;
			}
		}

		public SystemClass system
		{
			get
			{
				return _system;
			}
			set
			{
				_system = value;
			}
		}

		public TimerClass[] timer
		{
			get
			{
				return _timer;
			}
			set
			{
				_timer = value;
			}
		}

		private unsafe void init()
		{
			// The module wrapper uses the base address itself, at offset 0.
			_module = new ModuleClass((Jalrevan.BrainStem.Module*)_aMTMDAQ1);
			_analog = new AnalogClass[18];
			for (int i = 0; i < _analog.Length; i++)
			{
				// Analog slot i starts at byte 12 + 8·i. For example, i = 2 gives base + 28, and
				// the 18 slots end at byte 156, where the app block begins.
				_analog[i] = new AnalogClass((Jalrevan.BrainStem.AnalogClass*)(i * 8 + (nint)_aMTMDAQ1 + 12));
			}
			_app = new AppClass[4];
			for (int i = 0; i < _app.Length; i++)
			{
				_app[i] = new AppClass((Jalrevan.BrainStem.AppClass*)(i * 8 + (nint)_aMTMDAQ1 + 156));
			}
			_digital = new DigitalClass[2];
			for (int i = 0; i < _digital.Length; i++)
			{
				_digital[i] = new DigitalClass((Jalrevan.BrainStem.DigitalClass*)(i * 8 + (nint)_aMTMDAQ1 + 188));
			}
			_i2c = new I2CClass[1];
			for (int i = 0; i < _i2c.Length; i++)
			{
				// I2C slots use a 12-byte stride. The single slot covers bytes 204 to 216, where
				// the pointer block begins.
				_i2c[i] = new I2CClass((Jalrevan.BrainStem.I2CClass*)(i * 12 + (nint)_aMTMDAQ1 + 204));
			}
			_pointer = new PointerClass[4];
			for (int i = 0; i < _pointer.Length; i++)
			{
				_pointer[i] = new PointerClass((Jalrevan.BrainStem.PointerClass*)(i * 8 + (nint)_aMTMDAQ1 + 216));
			}
			// The blocks lie back to back. Pointers end at 216 + 32 = 248, stores fill 248 to 264,
			// and the system entity sits at 264, just before the timers at 272. Its construction
			// order here does not affect the addresses.
			_system = new SystemClass((Jalrevan.BrainStem.SystemClass*)((nint)_aMTMDAQ1 + 264));
			_store = new StoreClass[2];
			for (int i = 0; i < _store.Length; i++)
			{
				_store[i] = new StoreClass((Jalrevan.BrainStem.StoreClass*)(i * 8 + (nint)_aMTMDAQ1 + 248));
			}
			_timer = new TimerClass[8];
			for (int i = 0; i < _timer.Length; i++)
			{
				// Timer slot i starts at byte 272 + 8·i. The last slot, i = 7, starts at byte 328.
				_timer[i] = new TimerClass((Jalrevan.BrainStem.TimerClass*)(i * 8 + (nint)_aMTMDAQ1 + 272));
			}
		}

		private void ReleaseManaged()
		{
			ReleaseNative();
		}

		/// <summary>
		/// Frees the native device object once, on either path.
		/// </summary>
		private unsafe void ReleaseNative()
		{
			// The wrappers built in init are not touched here. Only the block they point into is
			// released.
			NativeHeap.Delete(_aMTMDAQ1);
			_aMTMDAQ1 = null;
		}

		/// <summary>
		/// Both paths reach ReleaseNative. With disposing true, the call goes through
		/// ReleaseManaged, and the method returns early so the native block is not released a
		/// second time.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				ReleaseManaged();
				return;
			}
			ReleaseNative();
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			// Finalization is suppressed only after the native block is freed, so if freeing
			// throws, the finalizer can still try again.
			GC.SuppressFinalize(this);
			// Keeps the object reachable until disposal has finished, so the finalizer cannot run
			// at the same time on another thread.
			GC.KeepAlive(this);
		}
	}
	public partial class MTMDAQ2 : IDisposable
	{
		private ModuleClass _module;
		private AnalogClass[] _analog;
		private AppClass[] _app;
		private DigitalClass[] _digital;
		private I2CClass[] _i2c;
		private PointerClass[] _pointer;
		private StoreClass[] _store;
		private SystemClass _system;
		private TimerClass[] _timer;
		private unsafe aMTMDAQ2* _aMTMDAQ2;

		/// <summary>
		/// Creates the native device object and lays the wrappers over it.
		/// </summary>
		public unsafe MTMDAQ2()
		{
			// Same layout as MTMDAQ1: init adds the same offsets and strides to this pointer, so
			// it must be set first.
			_aMTMDAQ2 = NativeHeap.New<aMTMDAQ2>();
			init();
		}

		~MTMDAQ2()
		{
			Dispose(false);
		}

		public ModuleClass module
		{
			get
			{
				return _module;
			}
			set
			{
				_module = value;
			}
		}

		public AnalogClass[] analog
		{
			get
			{
				return _analog;
			}
			set
			{
				_analog = value;
			}
		}

		public AppClass[] app
		{
			get
			{
				return _app;
			}
			set
			{
				_app = value;
			}
		}

		public DigitalClass[] digital
		{
			get
			{
				return _digital;
			}
			set
			{
				_digital = value;
			}
		}

		public I2CClass[] i2c
		{
			get
			{
				return _i2c;
			}
			set
			{
				_i2c = value;
			}
		}

		public PointerClass[] pointer
		{
			get
			{
				return _pointer;
			}
			set
			{
				_pointer = value;
			}
		}

		public StoreClass[] store
		{
			get
			{
				return _store;
			}
			set
			{
				_store = value;
			}
		}

		public SystemClass system
		{
			get
			{
				return _system;
			}
			set
			{
				_system = value;
			}
		}

		public TimerClass[] timer
		{
			get
			{
				return _timer;
			}
			set
			{
				_timer = value;
			}
		}

		private unsafe void init()
		{
			_module = new ModuleClass((Jalrevan.BrainStem.Module*)_aMTMDAQ2);
			_analog = new AnalogClass[18];
			for (int i = 0; i < _analog.Length; i++)
			{
				// Analog slot i starts at byte 12 + 8·i. For example, i = 17 gives base + 148, the
				// last analog slot before the app block at 156.
				_analog[i] = new AnalogClass((Jalrevan.BrainStem.AnalogClass*)(i * 8 + (nint)_aMTMDAQ2 + 12));
			}
			_app = new AppClass[4];
			for (int i = 0; i < _app.Length; i++)
			{
				_app[i] = new AppClass((Jalrevan.BrainStem.AppClass*)(i * 8 + (nint)_aMTMDAQ2 + 156));
			}
			_digital = new DigitalClass[2];
			for (int i = 0; i < _digital.Length; i++)
			{
				_digital[i] = new DigitalClass((Jalrevan.BrainStem.DigitalClass*)(i * 8 + (nint)_aMTMDAQ2 + 188));
			}
			_i2c = new I2CClass[1];
			for (int i = 0; i < _i2c.Length; i++)
			{
				_i2c[i] = new I2CClass((Jalrevan.BrainStem.I2CClass*)(i * 12 + (nint)_aMTMDAQ2 + 204));
			}
			_pointer = new PointerClass[4];
			for (int i = 0; i < _pointer.Length; i++)
			{
				_pointer[i] = new PointerClass((Jalrevan.BrainStem.PointerClass*)(i * 8 + (nint)_aMTMDAQ2 + 216));
			}
			// The system entity sits at 264, between the store block (248 to 264) and the timer
			// block starting at 272.
			_system = new SystemClass((Jalrevan.BrainStem.SystemClass*)((nint)_aMTMDAQ2 + 264));
			_store = new StoreClass[2];
			for (int i = 0; i < _store.Length; i++)
			{
				_store[i] = new StoreClass((Jalrevan.BrainStem.StoreClass*)(i * 8 + (nint)_aMTMDAQ2 + 248));
			}
			_timer = new TimerClass[8];
			for (int i = 0; i < _timer.Length; i++)
			{
				_timer[i] = new TimerClass((Jalrevan.BrainStem.TimerClass*)(i * 8 + (nint)_aMTMDAQ2 + 272));
			}
		}

		private void ReleaseManaged()
		{
			ReleaseNative();
		}

		/// <summary>
		/// Frees the native device object once, on either path.
		/// </summary>
		private unsafe void ReleaseNative()
		{
			NativeHeap.Delete(_aMTMDAQ2);
			_aMTMDAQ2 = null;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				ReleaseManaged();
				return;
			}
			// The finalizer path skips ReleaseManaged and frees the native block directly.
			ReleaseNative();
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			// Suppressing finalization after the release keeps the finalizer from calling
			// Dispose(false) later.
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
