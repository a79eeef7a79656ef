/*
 * Wraps one native device object, allocated on the native heap, in managed per-entity objects that
 * callers reach through the public properties. The constructor allocates the block, and init
 * builds each wrapper from a pointer at a fixed byte offset inside it. Each wrapper therefore
 * refers into that single block and owns no memory of its own. The finalizer and both Dispose
 * paths end in FinalizeNative, which frees the block and clears the pointer, so the wrappers must
 * not be used after that.
 */
using System;

namespace Jalrevan.BrainStem2CLI
{
    public partial class EtherStem : IDisposable
    {

        /// <summary>
        /// Creates the native device object and lays the wrappers over it.
        /// </summary>
        unsafe public EtherStem()
        {
            // init needs this pointer set first, because every wrapper address is computed from
            // it.
            _aEtherStem = NativeHeap.New<aEtherStem>();
            init();
        }

        unsafe private void init()
        {
            int local_i;
            byte* local_stem;

            // A byte pointer makes the offsets below count in bytes rather than in units of the
            // native struct's size.
            local_stem = (byte*)_aEtherStem;

            // The module wrapper takes the block's base address itself, at offset zero.
            module = new ModuleClass((Jalrevan.BrainStem.Module*)_aEtherStem);

            app = new AppClass[4];

            local_i = 0;

            while(local_i < app.Length)
            {
                // Entries are 8 bytes apart from offset 44, so app[3] starts at 44 + 24 = 68,
                // below the clock at 76.
                app[local_i] = new AppClass((Jalrevan.BrainStem.AppClass*)(local_stem + 44 + (local_i * 8)));
                local_i = local_i + 1;
            }
               
            clock = new ClockClass((Jalrevan.BrainStem.ClockClass*)(local_stem + 76));

            digital = new DigitalClass[15];

            local_i = 0;

            while(local_i < digital.Length)
            {
                digital[local_i] = new DigitalClass((Jalrevan.BrainStem.DigitalClass*)(local_stem + 84 + (local_i * 8)));
                local_i = local_i + 1;
            }
               
            i2c = new I2CClass[2];

            local_i = 0;

            while(local_i < i2c.Length)
            {
                // The I2C entries use a 12-byte stride: i2c[0] starts at 204 and i2c[1] at 216,
                // with the pointer entries following at 228.
                i2c[local_i] = new I2CClass((Jalrevan.BrainStem.I2CClass*)(local_stem + 204 + (local_i * 12)));
                local_i = local_i + 1;
            }
               
            pointer = new PointerClass[4];

            local_i = 0;

            while(local_i < pointer.Length)
            {
                pointer[local_i] = new PointerClass((Jalrevan.BrainStem.PointerClass*)(local_stem + 228 + (local_i * 8)));
                local_i = local_i + 1;
            }
               
            servo = new RCServoClass[8];

            local_i = 0;

            while(local_i < servo.Length)
            {
                servo[local_i] = new RCServoClass((Jalrevan.BrainStem.RCServoClass*)(local_stem + 260 + (local_i * 8)));
                local_i = local_i + 1;
            }
               
            // The system wrapper sits at 348, past the three store entries at 324, 332 and 340,
            // even though it is built before them.
            system = new SystemClass((Jalrevan.BrainStem.SystemClass*)(local_stem + 348));

            store = new StoreClass[3];

            local_i = 0;

            while(local_i < store.Length)
            {
                store[local_i] = new StoreClass((Jalrevan.BrainStem.StoreClass*)(local_stem + 324 + (local_i * 8)));
                local_i = local_i + 1;
            }
               
            timer = new TimerClass[8];

            local_i = 0;

            while(local_i < timer.Length)
            {
                timer[local_i] = new TimerClass((Jalrevan.BrainStem.TimerClass*)(local_stem + 356 + (local_i * 8)));
                local_i = local_i + 1;
            }
               
        }
            
        #region Properties 

        private ModuleClass privatemodule;
        public ModuleClass module
        {
            get { return privatemodule; }
            set { privatemodule = value;}
        }


        private AppClass[] privateapp;
        public AppClass[] app
        {
            get { return privateapp; }
            set { privateapp = value;}
        }


        private ClockClass privateclock;
        public ClockClass clock
        {
            get { return privateclock; }
            set { privateclock = value;}
        }


        private DigitalClass[] privatedigital;
        public DigitalClass[] digital
        {
            get { return privatedigital; }
            set { privatedigital = value;}
        }


        private I2CClass[] privatei2c;
        public I2CClass[] i2c
        {
            get { return privatei2c; }
            set { privatei2c = value;}
        }


        private PointerClass[] privatepointer;
        public PointerClass[] pointer
        {
            get { return privatepointer; }
            set { privatepointer = value;}
        }


        private RCServoClass[] privateservo;
        public RCServoClass[] servo
        {
            get { return privateservo; }
            set { privateservo = value;}
        }


        private SystemClass privatesystem;
        public SystemClass system
        {
            get { return privatesystem; }
            set { privatesystem = value;}
        }


        private StoreClass[] privatestore;
        public StoreClass[] store
        {
            get { return privatestore; }
            set { privatestore = value;}
        }


        private TimerClass[] privatetimer;
        public TimerClass[] timer
        {
            get { return privatetimer; }
            set { privatetimer = value;}
        }
        #endregion 

        #region Overrides
        /// <summary>
        /// Runs only if Dispose was never called, since Dispose suppresses finalization, and takes
        /// the non-disposing path.
        /// </summary>
        ~EtherStem()
        {
            Dispose(false);
        }

        private void Destruct()
        {
            FinalizeNative();
        }

        /// <summary>
        /// Frees the native device object once, on either path.
        /// </summary>
        unsafe private void FinalizeNative()
        {
            NativeHeap.Delete(_aEtherStem);
            _aEtherStem = null;
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose(bool disposing)
        {

            // Both branches end in FinalizeNative; the disposing branch reaches it through
            // Destruct.
            if (disposing != false)
            {
                Destruct();
                return;
            }

            FinalizeNative();
         
        }
            
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from later running Dispose(false) on a block that has already
            // been released.
            GC.SuppressFinalize(this);
            // Keeps this object reachable until the release above has finished, so the collector
            // cannot finalize it partway through the call.
            GC.KeepAlive(this);
        }
            

        #endregion 
        #region "Fields"

        #region Unmanaged fields
        #region Unmanaged private fields 
        
        /// <summary>
        /// Owned by this object; the null left by FinalizeNative marks the block as released.
        /// </summary>
        unsafe private aEtherStem* _aEtherStem;


        #endregion 
        #endregion 
        #endregion 
    }
}
