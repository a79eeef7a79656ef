/*
 * Wraps one native aUSBHub3p device object. The constructor allocates it on NativeHeap, and init
 * places managed wrappers at fixed byte offsets inside it. These are the module view at offset
 * zero, arrays of four app, four pointer, two store and eight timer entities, single system,
 * temperature and usb entities, and a nested HubClass whose init builds eight ports. The wrappers
 * receive addresses into the block this object owns, and Dispose or the finalizer deletes that
 * block through _Finalize.
 */
using System.Runtime.InteropServices ;
using System ;
using System.Runtime.CompilerServices ;
using System.Runtime.ExceptionServices ;
using System.Windows ;
using System.Security ;
using System.Reflection ;
using System.Resources ;
using vc.cppcli.attributes.aa;
using CrtImplementationDetails;

namespace Jalrevan.BrainStem2CLI
{
    public partial class USBHub3p : IDisposable
    {
        public partial class HubClass : USBSystemClass
        {

            /// <summary>
            /// Holds eight port wrappers once init has run.
            /// </summary>
            private PortClass[] _port;

            /// <summary>
            /// Address of the hub entity at offset 12 of the parent's block. The parent owns and
            /// frees this memory.
            /// </summary>
            unsafe private aUSBHub3p.HubClass* _hub;

            /// <summary>
            /// Refers to the hub entity inside the device object and builds its ports.
            /// </summary>
            unsafe internal HubClass(aUSBHub3p.HubClass* hub) : base((Jalrevan.BrainStem.USBSystemClass*)hub)
            {
                // Must be set before init, which offsets every port from it.
                this._hub = hub;
                init();
            }

            /// <summary>
            /// Nothing to release here because the hub's native memory lives in the parent's block.
            /// </summary>
            private void _Dispose()
            {
            }

            private void _init()
            {
            }

            public PortClass[] port
            {
                get
                {
                    return _port;
                }
                set
                {
                    _port = value;
                }
            }

            unsafe private void init()
            {
                this._port = new PortClass[8];
                
                for (int i=0; i<this._port.Length; ++i) {
                    // Port i is at _hub + 8 + i * sizeof(PortClass), so port[0] is at _hub + 8.
                    this._port[i] = new PortClass((Jalrevan.BrainStem.PortClass*)(i * sizeof(Jalrevan.BrainStem.PortClass) + (nint)this._hub + 8));
                }
            }

            [HandleProcessCorruptedStateExceptions]
            protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                // Each branch passes its own flag to base.Dispose inside finally, so the
                // USBSystemClass cleanup still runs if the first step throws.
                if (disposing)
                {
                    try
                    {
                        _Dispose();
                    }
                    finally
                    {
                        base.Dispose(true);
                    }
                }
                else
                {
                    try
                    {
                    }
                    finally
                    {
                        base.Dispose(false);
                    }
                }
            }
        }

        /// <summary>
        /// Wrappers over parts of _aUSBHub3p, built in init. Note that temperature here is a single
        /// wrapper, not an array.
        /// </summary>
        unsafe private ModuleClass _module;
        unsafe private AppClass[] _app;
        unsafe private PointerClass[] _pointer;
        unsafe private StoreClass[] _store;
        unsafe private SystemClass _system;
        unsafe private TemperatureClass _temperature;
        unsafe private TimerClass[] _timer;
        unsafe private USBClass _usb;
        unsafe private USBHub3p.HubClass _hub;

        /// <summary>
        /// The native device object this instance owns, from the constructor until _Finalize.
        /// </summary>
        unsafe private aUSBHub3p* _aUSBHub3p;

        /// <summary>
        /// Creates the native device object and lays the wrappers over it.
        /// </summary>
        unsafe public USBHub3p()
        {
            // Allocated first because init derives every address from it.
            _aUSBHub3p = NativeHeap.New<aUSBHub3p>();
            init();
        }

        /// <summary>
        /// Reached only if Dispose did not suppress finalization. It still frees the native block.
        /// </summary>
        ~USBHub3p()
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

        public TemperatureClass temperature
        {
            get
            {
                return _temperature;
            }
            set
            {
                _temperature = value;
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

        public USBClass usb
        {
            get
            {
                return _usb;
            }
            set
            {
                _usb = value;
            }
        }

        public USBHub3p.HubClass hub
        {
            get
            {
                return _hub;
            }
            set
            {
                _hub = value;
            }
        }

        unsafe private void init()
        {
            // The module view starts at the device object's own address.
            _module = new ModuleClass((Jalrevan.BrainStem.Module*)_aUSBHub3p);
            _app = new AppClass[4];
            
            for (int i=0; i<this._app.Length; ++i) {
                // app[i] lies at base + 116 + i * sizeof(AppClass), so app[3] is at base + 116 + 3
                // * sizeof(AppClass).
                this._app[i] = new AppClass((Jalrevan.BrainStem.AppClass*)(i * sizeof(Jalrevan.BrainStem.AppClass) + (nint)_aUSBHub3p + 116));
            }
            
            _pointer = new PointerClass[4];
            
            for (int i=0; i<this._pointer.Length; ++i) {
                this._pointer[i] = new PointerClass((Jalrevan.BrainStem.PointerClass*)(i * sizeof(Jalrevan.BrainStem.PointerClass) + (nint)_aUSBHub3p + 148));
            }
            
            // System is created before store even though its offset 196 is above store's 180. Each
            // address depends only on the base pointer, so statement order does not change the
            // layout.
            _system = new SystemClass((Jalrevan.BrainStem.SystemClass*)((nint)_aUSBHub3p + 196));
            _store = new StoreClass[2];
            
            for (int i=0; i<this._store.Length; ++i) {
                this._store[i] = new StoreClass((Jalrevan.BrainStem.StoreClass*)(i * sizeof(Jalrevan.BrainStem.StoreClass) + (nint)_aUSBHub3p + 180));
            }
            
            // A single temperature entity at base + 204, built without a loop.
            _temperature = new TemperatureClass((Jalrevan.BrainStem.TemperatureClass*)((nint)_aUSBHub3p + 204));
            _timer = new TimerClass[8];
            
            for (int i=0; i<this._timer.Length; ++i) {
                // Eight timers starting at base + 212, each one sizeof(TimerClass) apart.
                this._timer[i] = new TimerClass((Jalrevan.BrainStem.TimerClass*)(i * sizeof(Jalrevan.BrainStem.TimerClass) + (nint)_aUSBHub3p + 212));
            }
            
            _usb = new USBClass((Jalrevan.BrainStem.USBClass*)((nint)_aUSBHub3p + 276));
            // The hub entity is at base + 12, and HubClass places its ports eight bytes further
            // in.
            _hub = new USBHub3p.HubClass((aUSBHub3p.HubClass*)((nint)_aUSBHub3p + 12));
        }

        private void _Dispose()
        {
            // The disposing path goes straight to the shared native release.
            _Finalize();
        }

        /// <summary>
        /// Frees the native device object once, on either path.
        /// </summary>
        unsafe private void _Finalize()
        {
            NativeHeap.Delete(_aUSBHub3p);
            _aUSBHub3p = null;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches end in _Finalize; only the route differs.
            if (disposing)
            {
                _Dispose();
            }
            else
            {
                _Finalize();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Prevents the finalizer from running _Finalize once more after Dispose.
            GC.SuppressFinalize(this);
            // Keeps this instance alive through the end of Dispose, so it is not finalized partway
            // through the release.
            GC.KeepAlive(this);
        }
    }
}
