/*
 * Wraps one native aUSBStem device object. The constructor allocates it on NativeHeap, and init
 * builds managed wrappers at fixed byte offsets inside it. These are the module view at offset
 * zero, arrays of analog, app, digital, i2c, pointer, servo, store and timer entities, and single
 * clock and system entities. Unlike the hub devices, it has no nested hub wrapper. Every wrapper
 * is handed an address inside the block this object owns, which Dispose or the finalizer deletes
 * through _Finalize.
 */
using System.Runtime.InteropServices ;
using System ;
using System.Runtime.CompilerServices ;
using System.Runtime.ExceptionServices ;
using System.Windows ;
using System.Security ;
using System.Reflection ;
using System.Resources ;
using vc.cppcli.attributes.v;
using CrtImplementationDetails;

namespace Jalrevan.BrainStem2CLI
{
    public partial class USBStem : IDisposable
    {
        /// <summary>
        /// Wrappers created by init, each bound to an address inside _aUSBStem. The setters swap
        /// managed references only.
        /// </summary>
        unsafe private ModuleClass _module;
        unsafe private AnalogClass[] _analog;
        unsafe private AppClass[] _app;
        unsafe private ClockClass _clock;
        unsafe private DigitalClass[] _digital;
        unsafe private I2CClass[] _i2c;
        unsafe private PointerClass[] _pointer;
        unsafe private RCServoClass[] _servo;
        unsafe private SystemClass _system;
        unsafe private StoreClass[] _store;
        unsafe private TimerClass[] _timer;

        /// <summary>
        /// Owned native device object, live from the constructor until _Finalize deletes and clears
        /// it.
        /// </summary>
        unsafe private aUSBStem* _aUSBStem;

        /// <summary>
        /// Creates the native device object and lays the wrappers over it.
        /// </summary>
        unsafe public USBStem()
        {
            // Allocated before init, which computes each wrapper address from this pointer.
            _aUSBStem = NativeHeap.New<aUSBStem>();
            init();
        }

        /// <summary>
        /// Fallback release when Dispose was not called. It passes false and still deletes the
        /// native block.
        /// </summary>
        ~USBStem()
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

        public ClockClass clock
        {
            get
            {
                return _clock;
            }
            set
            {
                _clock = value;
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

        public RCServoClass[] servo
        {
            get
            {
                return _servo;
            }
            set
            {
                _servo = value;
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

        unsafe private void init()
        {
            // At offset zero, the module view shares the device object's address.
            _module = new ModuleClass((Jalrevan.BrainStem.Module*)_aUSBStem);
            _analog = new AnalogClass[4];
            
            for (int i=0; i<this._analog.Length; ++i) {
                // analog[i] is at base + 12 + i * sizeof(AnalogClass), so analog[3], the last, is
                // at base + 12 + 3 * sizeof(AnalogClass).
                this._analog[i] = new AnalogClass((Jalrevan.BrainStem.AnalogClass*)(i * sizeof(Jalrevan.BrainStem.AnalogClass) + (nint)_aUSBStem + 12));
            }
            
            _app = new AppClass[4];
            
            for (int i=0; i<this._app.Length; ++i) {
                this._app[i] = new AppClass((Jalrevan.BrainStem.AppClass*)(i * sizeof(Jalrevan.BrainStem.AppClass) + (nint)_aUSBStem + 44));
            }
            
            _clock = new ClockClass((Jalrevan.BrainStem.ClockClass*)((nint)_aUSBStem + 76));
            // Fifteen digital entries, the largest array here, starting at base + 84 and spaced
            // one sizeof(DigitalClass) apart.
            _digital = new DigitalClass[15];
            
            for (int i=0; i<this._digital.Length; ++i) {
                this._digital[i] = new DigitalClass((Jalrevan.BrainStem.DigitalClass*)(i * sizeof(Jalrevan.BrainStem.DigitalClass) + (nint)_aUSBStem + 84));
            }
            
            _i2c = new I2CClass[2];
            
            for (int i=0; i<this._i2c.Length; ++i) {
                this._i2c[i] = new I2CClass((Jalrevan.BrainStem.I2CClass*)(i * sizeof(Jalrevan.BrainStem.I2CClass) + (nint)_aUSBStem + 204));
            }
            
            _pointer = new PointerClass[4];
            
            for (int i=0; i<this._pointer.Length; ++i) {
                this._pointer[i] = new PointerClass((Jalrevan.BrainStem.PointerClass*)(i * sizeof(Jalrevan.BrainStem.PointerClass) + (nint)_aUSBStem + 228));
            }
            
            _servo = new RCServoClass[8];
            
            for (int i=0; i<this._servo.Length; ++i) {
                this._servo[i] = new RCServoClass((Jalrevan.BrainStem.RCServoClass*)(i * sizeof(Jalrevan.BrainStem.RCServoClass) + (nint)_aUSBStem + 260));
            }
            
            // System at 348 is built before store at 324. Addresses come from the base pointer
            // alone, so the order of statements does not affect placement.
            _system = new SystemClass((Jalrevan.BrainStem.SystemClass*)((nint)_aUSBStem + 348));
            _store = new StoreClass[3];
            
            for (int i=0; i<this._store.Length; ++i) {
                this._store[i] = new StoreClass((Jalrevan.BrainStem.StoreClass*)(i * sizeof(Jalrevan.BrainStem.StoreClass) + (nint)_aUSBStem + 324));
            }
            
            _timer = new TimerClass[8];
            
            for (int i=0; i<this._timer.Length; ++i) {
                // Timers are laid out last, starting at base + 356.
                this._timer[i] = new TimerClass((Jalrevan.BrainStem.TimerClass*)(i * sizeof(Jalrevan.BrainStem.TimerClass) + (nint)_aUSBStem + 356));
            }
        }

        private void _Dispose()
        {
            // The disposing path has no managed work and shares the native release with the
            // finalizer.
            _Finalize();
        }

        /// <summary>
        /// Frees the native device object once, on either path.
        /// </summary>
        unsafe private void _Finalize()
        {
            NativeHeap.Delete(_aUSBStem);
            _aUSBStem = null;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both flag values free the native block; the flag only picks the route.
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
            // Stops the finalizer from calling _Finalize again after an explicit Dispose.
            GC.SuppressFinalize(this);
            // Keeps the instance reachable until Dispose returns, so it cannot be finalized during
            // the release.
            GC.KeepAlive(this);
        }
    }
}
