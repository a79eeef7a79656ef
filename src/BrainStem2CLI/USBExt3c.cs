/*
 * Wraps one native aUSBExt3c device object for managed callers. The constructor allocates the
 * object on NativeHeap, and init then places managed wrappers at fixed byte offsets inside it.
 * These include a module view at the start, single system, usb, ethernet and poe entities, arrays
 * of pd, store, temperature, uart, hdbt and digital entities, and a nested HubClass that builds
 * its own four ports. Every wrapper is handed a raw address inside the one block this object owns.
 * Dispose or the finalizer frees that block through _Finalize, so those addresses are only
 * meaningful until then.
 */
using System.Runtime.InteropServices ;
using System ;
using System.Runtime.CompilerServices ;
using System.Runtime.ExceptionServices ;
using System.Windows ;
using System.Security ;
using System.Reflection ;
using System.Resources ;
using vc.cppcli.attributes.av;
using CrtImplementationDetails;

namespace Jalrevan.BrainStem2CLI
{
    public partial class USBExt3c : IDisposable
    {
        public partial class HubClass : USBSystemClass
        {

            /// <summary>
            /// Port wrappers. init fills this with four entries, each pointing into this hub's
            /// native entity. The public setter can replace the array without touching native
            /// memory.
            /// </summary>
            private PortClass[] _port;

            /// <summary>
            /// Start of the hub entity inside the parent device object. The parent owns this
            /// memory, and this class does not free it itself.
            /// </summary>
            unsafe private aUSBExt3c.HubClass* _hub;

            /// <summary>
            /// Refers to the hub entity inside the device object and builds its ports.
            /// </summary>
            unsafe internal HubClass(aUSBExt3c.HubClass* hub) : base((Jalrevan.BrainStem.USBSystemClass*)hub)
            {
                // The pointer must be stored before init runs, because init computes every port
                // address from _hub.
                this._hub = hub;
                init();
            }

            /// <summary>
            /// Empty because the hub's native memory lies inside the parent's block, so there is
            /// nothing of its own to release here.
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
                this._port = new PortClass[4];
                
                for (int i=0; i<this._port.Length; ++i) {
                    // Port i sits at _hub + 8 + i * sizeof(PortClass). For i = 3 that is _hub + 8
                    // + 3 * sizeof(PortClass), the last of the four.
                    this._port[i] = new PortClass((Jalrevan.BrainStem.PortClass*)(i * sizeof(Jalrevan.BrainStem.PortClass) + (nint)this._hub + 8));
                }
            }

            [HandleProcessCorruptedStateExceptions]
            protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                // Both branches run the base Dispose from a finally block with the same flag, so
                // the USBSystemClass part is still released if the hub's own step throws.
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
        /// Entity wrappers created by init, each tied to an address inside _aUSBExt3c. The public
        /// setters only swap the managed reference and do not change what _Finalize frees.
        /// </summary>
        unsafe private ModuleClass _module;
        unsafe private PowerDeliveryClass[] _pd;
        unsafe private StoreClass[] _store;
        unsafe private SystemClass _system;
        unsafe private TemperatureClass[] _temperature;
        unsafe private USBClass _usb;
        unsafe private UARTClass[] _uart;
        unsafe private EthernetClass _ethernet;
        unsafe private PoEClass _poe;
        unsafe private HDBaseTClass[] _hdbt;
        unsafe private USBExt3c.HubClass _hub;
        unsafe private DigitalClass[] _digital;

        /// <summary>
        /// The native device object owned by this instance. It is allocated in the constructor and
        /// set to null by _Finalize after it is deleted.
        /// </summary>
        unsafe private aUSBExt3c* _aUSBExt3c;

        /// <summary>
        /// Creates the native device object and lays the wrappers over it.
        /// </summary>
        unsafe public USBExt3c()
        {
            // Allocation comes first because init derives every wrapper address from this pointer.
            _aUSBExt3c = NativeHeap.New<aUSBExt3c>();
            init();
        }

        /// <summary>
        /// Finalizer path for callers that never call Dispose. It passes false, which still frees
        /// the native block through _Finalize.
        /// </summary>
        ~USBExt3c()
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

        public EthernetClass ethernet
        {
            get
            {
                return _ethernet;
            }
            set
            {
                _ethernet = value;
            }
        }

        public PoEClass poe
        {
            get
            {
                return _poe;
            }
            set
            {
                _poe = value;
            }
        }

        public HDBaseTClass[] hdbt
        {
            get
            {
                return _hdbt;
            }
            set
            {
                _hdbt = value;
            }
        }

        public USBExt3c.HubClass hub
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

        unsafe private void init()
        {
            // The module view takes the device pointer itself, at offset zero, so it shares its
            // address with the whole object.
            _module = new ModuleClass((Jalrevan.BrainStem.Module*)_aUSBExt3c);
            _pd = new PowerDeliveryClass[3];
            
            for (int i=0; i<this._pd.Length; ++i) {
                // Element i lies at base + 84 + i * sizeof(PowerDeliveryClass), so pd[0] is at
                // base + 84 and pd[2] at base + 84 + 2 * sizeof(PowerDeliveryClass). The other
                // loops follow the same pattern with their own start offset and element type.
                this._pd[i] = new PowerDeliveryClass((Jalrevan.BrainStem.PowerDeliveryClass*)(i * sizeof(Jalrevan.BrainStem.PowerDeliveryClass) + (nint)_aUSBExt3c + 84));
            }
            
            _store = new StoreClass[3];
            
            for (int i=0; i<this._store.Length; ++i) {
                this._store[i] = new StoreClass((Jalrevan.BrainStem.StoreClass*)(i * sizeof(Jalrevan.BrainStem.StoreClass) + (nint)_aUSBExt3c + 108));
            }
            
            _system = new SystemClass((Jalrevan.BrainStem.SystemClass*)((nint)_aUSBExt3c + 132));
            _temperature = new TemperatureClass[7];
            
            for (int i=0; i<this._temperature.Length; ++i) {
                this._temperature[i] = new TemperatureClass((Jalrevan.BrainStem.TemperatureClass*)(i * sizeof(Jalrevan.BrainStem.TemperatureClass) + (nint)_aUSBExt3c + 140));
            }
            
            _uart = new UARTClass[7];
            
            for (int i=0; i<this._uart.Length; ++i) {
                this._uart[i] = new UARTClass((Jalrevan.BrainStem.UARTClass*)(i * sizeof(Jalrevan.BrainStem.UARTClass) + (nint)_aUSBExt3c + 196));
            }
            
            _usb = new USBClass((Jalrevan.BrainStem.USBClass*)((nint)_aUSBExt3c + 252));
            // Each address is computed from the base pointer alone, so the offsets decide where
            // each wrapper points, not the order of these statements. That is why ethernet at 52
            // can be built after uart at 196.
            _ethernet = new EthernetClass((Jalrevan.BrainStem.EthernetClass*)((nint)_aUSBExt3c + 52));
            _poe = new PoEClass((Jalrevan.BrainStem.PoEClass*)((nint)_aUSBExt3c + 76));
            _hdbt = new HDBaseTClass[2];
            
            for (int i=0; i<this._hdbt.Length; ++i) {
                this._hdbt[i] = new HDBaseTClass((Jalrevan.BrainStem.HDBaseTClass*)(i * sizeof(Jalrevan.BrainStem.HDBaseTClass) + (nint)_aUSBExt3c + 60));
            }
            
            // The hub receives its entity at base + 12. Its own init then lays the ports at base +
            // 12 + 8 + i * sizeof(PortClass).
            _hub = new USBExt3c.HubClass((aUSBExt3c.HubClass*)((nint)_aUSBExt3c + 12));
            _digital = new DigitalClass[2];
            
            for (int i=0; i<this._digital.Length; ++i) {
                this._digital[i] = new DigitalClass((Jalrevan.BrainStem.DigitalClass*)(i * sizeof(Jalrevan.BrainStem.DigitalClass) + (nint)_aUSBExt3c + 260));
            }
        }

        private void _Dispose()
        {
            // The disposing path has no managed work of its own and goes straight to the same
            // release the finalizer uses.
            _Finalize();
        }

        /// <summary>
        /// Frees the native device object once, on either path.
        /// </summary>
        unsafe private void _Finalize()
        {
            NativeHeap.Delete(_aUSBExt3c);
            // Setting null after Delete means the field no longer holds the address of memory that
            // has been freed.
            _aUSBExt3c = null;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both values of disposing end in _Finalize. The flag only decides whether the call
            // goes through _Dispose first.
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
            // Suppressing finalization stops the finalizer from later calling Dispose(false) and
            // running _Finalize again.
            GC.SuppressFinalize(this);
            // KeepAlive keeps this instance reachable until Dispose has finished, so the collector
            // cannot finalize it while the native block is being freed.
            GC.KeepAlive(this);
        }
    }
}
