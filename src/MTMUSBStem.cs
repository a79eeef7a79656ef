//CPPCLI Bindings

using System;

#pragma warning disable 108
namespace Jalrevan
{
    namespace BrainStem2CLI
    {
        public partial class MTMUSBStem : IDisposable
        {
            /// <summary>
            /// Base address of the native device object. Every subsystem wrapper built in init
            /// points inside this block, so the wrappers stay usable only while this pointer's
            /// memory is alive.
            /// </summary>
            private unsafe aMTMUSBStem* _aMTMUSBStem;

            /// <summary>
            /// Creates the native device object and lays the wrappers over it.
            /// </summary>
            public unsafe MTMUSBStem()
            {
                _aMTMUSBStem = NativeHeap.New<aMTMUSBStem>();
                init();
            }

            ~MTMUSBStem()
            {
                Dispose(false);
            }

            /// <summary>
            /// Module object for this device.
            /// </summary>
            public ModuleClass module { get; set; }
            /// <summary>
            /// Application objects for this devices.
            /// </summary>
            public AppClass[] app { get; set; }
            /// <summary>
            /// Clock object for this device.
            /// </summary>
            public ClockClass clock { get; set; }
            /// <summary>
            /// Digital objects for this devices.
            /// </summary>
            public DigitalClass[] digital { get; set; }
            /// <summary>
            /// I2C objects for this devices.
            /// </summary>
            public I2CClass[] i2c { get; set; }
            /// <summary>
            /// Pointer objects for this devices.
            /// </summary>
            public PointerClass[] pointer { get; set; }
            /// <summary>
            /// RCServo objects for this devices.
            /// </summary>
            public RCServoClass[] servo { get; set; }
            /// <summary>
            /// Signal objects for this devices.
            /// </summary>
            public SignalClass[] signal { get; set; }
            /// <summary>
            /// System object for this device.
            /// </summary>
            public SystemClass system { get; set; }
            /// <summary>
            /// Store objects for this devices.
            /// </summary>
            public StoreClass[] store { get; set; }
            /// <summary>
            /// Timer objects for this devices.
            /// </summary>
            public TimerClass[] timer { get; set; }

            /// <summary>
            /// Builds one wrapper per native subsystem at fixed byte offsets from the device base.
            /// The blocks are contiguous: app 44 to 76, clock 76, digital 84 to 204, i2c 204 to
            /// 228, pointer 228 to 260, servo 260 to 324, signal 324 to 364, store 364 to 388,
            /// system 388, timer 396 to 460. Changing a count or an offset shifts every block after
            /// it.
            /// </summary>
            private unsafe void init()
            {
                // Byte pointer, so the offsets below are counted in bytes rather than in multiples
                // of a struct size.
                byte* native = (byte*)_aMTMUSBStem;

                // The module wrapper takes the device base itself, at offset 0, because the native
                // device object begins with its module part.
                module = new ModuleClass((Jalrevan.BrainStem.Module*)_aMTMUSBStem);

                app = new AppClass[4];
                for (int index = 0; index < app.Length; index++)
                {
                    // 8-byte stride: app[3] sits at 44 + 3 * 8 = 68, and the block ends at 76,
                    // where clock begins.
                    app[index] = new AppClass((Jalrevan.BrainStem.AppClass*)(native + 44 + index * 8));
                }

                clock = new ClockClass((Jalrevan.BrainStem.ClockClass*)(native + 76));

                digital = new DigitalClass[15];
                for (int index = 0; index < digital.Length; index++)
                {
                    // digital[14] is at 84 + 14 * 8 = 196, and the block ends at 204, the first
                    // i2c offset.
                    digital[index] = new DigitalClass((Jalrevan.BrainStem.DigitalClass*)(native + 84 + index * 8));
                }

                i2c = new I2CClass[2];
                for (int index = 0; index < i2c.Length; index++)
                {
                    // The I2C entries use a 12-byte stride, unlike the 8 used elsewhere: i2c[1] is
                    // at 216, and pointer starts at 228.
                    i2c[index] = new I2CClass((Jalrevan.BrainStem.I2CClass*)(native + 204 + index * 12));
                }

                pointer = new PointerClass[4];
                for (int index = 0; index < pointer.Length; index++)
                {
                    pointer[index] = new PointerClass((Jalrevan.BrainStem.PointerClass*)(native + 228 + index * 8));
                }

                servo = new RCServoClass[8];
                for (int index = 0; index < servo.Length; index++)
                {
                    servo[index] = new RCServoClass((Jalrevan.BrainStem.RCServoClass*)(native + 260 + index * 8));
                }

                signal = new SignalClass[5];
                for (int index = 0; index < signal.Length; index++)
                {
                    signal[index] = new SignalClass((Jalrevan.BrainStem.SignalClass*)(native + 324 + index * 8));
                }

                // Built ahead of store, although its offset of 388 lies after the store block at
                // 364 to 388. Construction order does not follow memory order here.
                system = new SystemClass((Jalrevan.BrainStem.SystemClass*)(native + 388));

                store = new StoreClass[3];
                for (int index = 0; index < store.Length; index++)
                {
                    store[index] = new StoreClass((Jalrevan.BrainStem.StoreClass*)(native + 364 + index * 8));
                }

                timer = new TimerClass[8];
                for (int index = 0; index < timer.Length; index++)
                {
                    timer[index] = new TimerClass((Jalrevan.BrainStem.TimerClass*)(native + 396 + index * 8));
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
                NativeHeap.Delete(_aMTMUSBStem);
                _aMTMUSBStem = null;
            }

            /// <summary>
            /// Release is split by caller: an explicit Dispose runs ReleaseManaged, the finalizer path
            /// ReleaseNative, and either frees the native device object, once.
            /// </summary>
            [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    ReleaseManaged();
                }
                else
                {
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                // Calling GC.SuppressFinalize after the release means the finalizer path never
                // runs again for this object.
                Dispose(true);
                GC.SuppressFinalize(this);
                // Keeps the object reachable until Dispose has returned, so the finalizer cannot
                // run while the release is still in progress.
                GC.KeepAlive(this);
            }
        }
    }
}
#pragma warning restore 108
