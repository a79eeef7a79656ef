/*
 * Wraps one natively allocated MTMRelay block in managed wrapper objects. The constructor
 * allocates the block, and init then builds every wrapper from a fixed byte offset into it: the
 * module at the start, then apps, digitals, I2C, pointers, relays, stores, system and timers. The
 * properties hand those wrappers straight out. Dispose or the finalizer frees the block and nulls
 * the pointer, and GC.SuppressFinalize on the explicit path stops the finalizer from freeing it
 * again.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
	public partial class MTMRelay:IDisposable
	{
		private ModuleClass _module;

		private AppClass[] _app;

		private DigitalClass[] _digital;

		private I2CClass[] _i2c;

		private PointerClass[] _pointer;

		private RelayClass[] _relay;

		private StoreClass[] _store;

		private SystemClass _system;

		private TimerClass[] _timer;

		/// <summary>
		/// Base address for every wrapper built in init; the wrappers are made from addresses
		/// inside this block.
		/// </summary>
		private unsafe aMTMRelay* _aMTMRelay;

		/// <summary>
		/// Creates the native device object and lays the wrappers over it.
		/// </summary>
		public unsafe MTMRelay()
		{
			// Must come before init, which computes all its addresses from this pointer.
			_aMTMRelay = NativeHeap.New<aMTMRelay>();
			init();
		}

		~MTMRelay()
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
				// A setter swaps only the managed wrapper and leaves the native block's layout as
				// it was; the same holds for the array setters below.
				_module = value;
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

		public RelayClass[] relay
		{
			get
			{
				return _relay;
			}
			set
			{
				_relay = value;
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
			// The module shares the block's base address, offset 0.
			_module = new ModuleClass((Jalrevan.BrainStem.Module*)_aMTMRelay);
			_app = new AppClass[4];
			for (int i = 0; i < _app.Length; i++)
			{
				// Each app wrapper is 8 bytes past the last, starting at 12; for example, i = 2
				// gives 12 + 16 = 28.
				_app[i] = new AppClass((Jalrevan.BrainStem.AppClass*)(i * 8 + (nint)_aMTMRelay + 12));
			}
			_digital = new DigitalClass[4];
			for (int i = 0; i < _digital.Length; i++)
			{
				// Digitals follow the apps, at 44, 52, 60 and 68.
				_digital[i] = new DigitalClass((Jalrevan.BrainStem.DigitalClass*)(i * 8 + (nint)_aMTMRelay + 44));
			}
			_i2c = new I2CClass[1];
			int i2cIndex = 0;
			if (0 < _i2c.Length)
			{
				int i2cOffset;
				// The 12-byte stride never comes into play with a single entry, so the only I2C
				// address is offset 76.
				for (i2cOffset = 0; i2cIndex < _i2c.Length; i2cIndex = i2cIndex + 1, i2cOffset = i2cOffset + 12)
				{
					_i2c[i2cIndex] = new I2CClass((Jalrevan.BrainStem.I2CClass*)(i2cOffset + (nint)_aMTMRelay + 76));
				}
			}
			_pointer = new PointerClass[4];
			int pointerIndex = 0;
			if (0 < _pointer.Length)
			{
				int pointerOffset;
				// Pointers sit at 88, 96, 104 and 112.
				for (pointerOffset = 88; pointerIndex < _pointer.Length; pointerIndex = pointerIndex + 1, pointerOffset = pointerOffset + 8)
				{
					_pointer[pointerIndex] = new PointerClass((Jalrevan.BrainStem.PointerClass*)(pointerOffset + (nint)_aMTMRelay));
				}
			}
			_relay = new RelayClass[4];
			int relayIndex = 0;
			if (0 < _relay.Length)
			{
				int relayOffset;
				// Relays sit at 120, 128, 136 and 144, after the pointers.
				for (relayOffset = 120; relayIndex < _relay.Length; relayIndex = relayIndex + 1, relayOffset = relayOffset + 8)
				{
					_relay[relayIndex] = new RelayClass((Jalrevan.BrainStem.RelayClass*)(relayOffset + (nint)_aMTMRelay));
				}
			}
			// The system wrapper sits at 168, between the stores at 152 and 160 and the first
			// timer at 176.
			_system = new SystemClass((Jalrevan.BrainStem.SystemClass*)((nint)_aMTMRelay + 168));
			_store = new StoreClass[2];
			int storeIndex = 0;
			if (0 < _store.Length)
			{
				int storeOffset;
				for (storeOffset = 152; storeIndex < _store.Length; storeIndex = storeIndex + 1, storeOffset = storeOffset + 8)
				{
					_store[storeIndex] = new StoreClass((Jalrevan.BrainStem.StoreClass*)(storeOffset + (nint)_aMTMRelay));
				}
			}
			_timer = new TimerClass[8];
			int timerIndex = 0;
			if (0 < _timer.Length)
			{
				int timerOffset;
				// The eight timers run from 176 to 232 in 8-byte steps.
				for (timerOffset = 176; timerIndex < _timer.Length; timerIndex = timerIndex + 1, timerOffset = timerOffset + 8)
				{
					_timer[timerIndex] = new TimerClass((Jalrevan.BrainStem.TimerClass*)(timerOffset + (nint)_aMTMRelay));
				}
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
			NativeHeap.Delete(_aMTMRelay);
			// Nulling the field leaves no stale address in this object after the free.
			_aMTMRelay = null;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Dispose calls ReleaseManaged, which goes on to ReleaseNative; the finalizer calls
			// ReleaseNative alone.
			if (disposing)
			{
				ReleaseManaged();
				return;
			}
			ReleaseNative();
		}

		public void Dispose()
		{
			Dispose(true);
			// Once Dispose has freed the block, this keeps the finalizer from calling
			// ReleaseNative on it a second time.
			GC.SuppressFinalize(this);
			// Keeps this object reachable until Dispose has finished, so it cannot be finalized
			// while the release is running.
			GC.KeepAlive(this);
		}
	}
}
