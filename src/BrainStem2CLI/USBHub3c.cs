/*
 * Wraps one native aUSBHub3c device object. The constructor allocates it on NativeHeap, then init
 * builds managed wrappers at fixed byte offsets inside it. These are a module view at offset zero,
 * a single I2C channel, arrays of eight pd, seven rail, two store, three temperature and two uart
 * entities, single system and usb entities, and a nested HubClass that lays out eight ports. Every
 * wrapper is handed an address inside the block this object owns. Dispose or the finalizer deletes
 * that block through _Finalize and clears the pointer.
 */
using System.Runtime.InteropServices ;
using System ;
using System.Runtime.CompilerServices ;
using System.Runtime.ExceptionServices ;
using System.Windows ;
using System.Security ;
using System.Reflection ;
using System.Resources ;
using vc.cppcli.attributes.bc;
using CrtImplementationDetails;

namespace Jalrevan.BrainStem2CLI
{
    public partial class USBHub3c : IDisposable
    {
        public partial class HubClass : USBSystemClass
        {

            /// <summary>
            /// Holds eight port wrappers after init, one per native port entry.
            /// </summary>
            private PortClass[] _port;

            /// <summary>
            /// Points into the parent's aUSBHub3c block at offset 12. The parent frees that block,
            /// so this class releases nothing itself.
            /// </summary>
            unsafe private aUSBHub3c.HubClass* _hub;

            /// <summary>
            /// Refers to the hub entity inside the device object and builds its ports.
            /// </summary>
            unsafe internal HubClass(aUSBHub3c.HubClass* hub) : base((Jalrevan.BrainStem.USBSystemClass*)hub)
            {
                // Stored before init because each port address is computed from it.
                this._hub = hub;
                init();
            }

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
                    // Port i is placed at _hub + 8 + i * sizeof(PortClass), so port[7], the last,
                    // starts at _hub + 8 + 7 * sizeof(PortClass).
                    this._port[i] = new PortClass((Jalrevan.BrainStem.PortClass*)(i * sizeof(Jalrevan.BrainStem.PortClass) + (nint)this._hub + 8));
                }
            }

            [HandleProcessCorruptedStateExceptions]
            protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                // The base USBSystemClass cleanup runs in a finally on both branches with the same
                // disposing flag, so it is reached even if the hub's own step throws.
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
        /// Managed views over regions of _aUSBHub3c. Replacing one through its setter changes only
        /// which wrapper callers see, not the native layout or what _Finalize frees.
        /// </summary>
        unsafe private ModuleClass _module;
        unsafe private I2CClass[] _i2c;
        unsafe private PowerDeliveryClass[] _pd;
        unsafe private RailClass[] _rail;
        unsafe private StoreClass[] _store;
        unsafe private SystemClass _system;
        unsafe private TemperatureClass[] _temperature;
        unsafe private USBClass _usb;
        unsafe private UARTClass[] _uart;
        unsafe private USBHub3c.HubClass _hub;

        /// <summary>
        /// Owned native device object. It is non-null from construction until _Finalize deletes it.
        /// </summary>
        unsafe private aUSBHub3c* _aUSBHub3c;

        /// <summary>
        /// Creates the native device object and lays the wrappers over it.
        /// </summary>
        unsafe public USBHub3c()
        {
            // Allocated before init, which computes every wrapper address from this pointer.
            _aUSBHub3c = NativeHeap.New<aUSBHub3c>();
            init();
        }

        /// <summary>
        /// Runs only when Dispose was not called, since Dispose suppresses finalization. It frees
        /// the native block with disposing false.
        /// </summary>
        ~USBHub3c()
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

        public PowerDeliveryClass[] pd
        {
            get
            {
                return _pd;
            }
            set
            {
                _pd = value;
            }
        }

        public RailClass[] rail
        {
            get
            {
                return _rail;
            }
            set
            {
                _rail = value;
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

        public TemperatureClass[] temperature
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

        public UARTClass[] uart
        {
            get
            {
                return _uart;
            }
            set
            {
                _uart = value;
            }
        }

        public USBHub3c.HubClass hub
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
            // At offset zero, the module view shares the device object's own address.
            _module = new ModuleClass((Jalrevan.BrainStem.Module*)_aUSBHub3c);
            _i2c = new I2CClass[1];
            // The I2C set is a one-element array built without a loop. Its only entry sits at base
            // + 252.
            _i2c[0] = new I2CClass((Jalrevan.BrainStem.I2CClass*)((nint)_aUSBHub3c + 252));
            _pd = new PowerDeliveryClass[8];
            
            for (int i=0; i<this._pd.Length; ++i) {
                // pd[i] starts at base + 84 + i * sizeof(PowerDeliveryClass), so pd[7] is at base
                // + 84 + 7 * sizeof(PowerDeliveryClass).
                this._pd[i] = new PowerDeliveryClass((Jalrevan.BrainStem.PowerDeliveryClass*)(i * sizeof(Jalrevan.BrainStem.PowerDeliveryClass) + (nint)_aUSBHub3c + 84));
            }
            
            
            _rail = new RailClass[7];
            
            for (int i=0; i<this._rail.Length; ++i) {
                // The seven rails start at base + 148, each one sizeof(RailClass) after the
                // previous.
                this._rail[i] = new RailClass((Jalrevan.BrainStem.RailClass*)(i * sizeof(Jalrevan.BrainStem.RailClass) + (nint)_aUSBHub3c + 148));
            }
            
            // System is built before store even though store's offset 204 is lower. Only the
            // offsets matter, since each address comes from the base pointer alone.
            _system = new SystemClass((Jalrevan.BrainStem.SystemClass*)((nint)_aUSBHub3c + 220));
            _store = new StoreClass[2];
            
            for (int i=0; i<this._store.Length; ++i) {
                this._store[i] = new StoreClass((Jalrevan.BrainStem.StoreClass*)(i * sizeof(Jalrevan.BrainStem.StoreClass) + (nint)_aUSBHub3c + 204));
            }
            
            _temperature = new TemperatureClass[3];
            
            for (int i=0; i<this._temperature.Length; ++i) {
                this._temperature[i] = new TemperatureClass((Jalrevan.BrainStem.TemperatureClass*)(i * sizeof(Jalrevan.BrainStem.TemperatureClass) + (nint)_aUSBHub3c + 228));
            }
            
            // The USB entity at 264, between the I2C channel (252 to 264) and the UARTs at 272.
            _usb = new USBClass((Jalrevan.BrainStem.USBClass*)((nint)_aUSBHub3c + 264));
            _uart = new UARTClass[2];
            
            for (int i=0; i<this._uart.Length; ++i) {
                this._uart[i] = new UARTClass((Jalrevan.BrainStem.UARTClass*)(i * sizeof(Jalrevan.BrainStem.UARTClass) + (nint)_aUSBHub3c + 272));
            }
            
            // The hub entity starts at base + 12, and HubClass lays out its eight ports from
            // there.
            _hub = new USBHub3c.HubClass((aUSBHub3c.HubClass*)((nint)_aUSBHub3c + 12));
        }

        private void _Dispose()
        {
            // The disposing path has no managed work and reaches the same native release as the
            // finalizer.
            _Finalize();
        }

        /// <summary>
        /// Frees the native device object once, on either path.
        /// </summary>
        unsafe private void _Finalize()
        {
            NativeHeap.Delete(_aUSBHub3c);
            _aUSBHub3c = null;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Either branch frees the native block. disposing only decides whether the path goes
            // through _Dispose.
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
            // Without this call the finalizer would still run later and call _Finalize again.
            GC.SuppressFinalize(this);
            // Keeps this object reachable until the end of Dispose, so it cannot be finalized
            // while the release is under way.
            GC.KeepAlive(this);
        }
    }
}
