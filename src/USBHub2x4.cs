//CPPCLI Bindings

using System;

#pragma warning disable 108
namespace Jalrevan
{
    namespace BrainStem2CLI
    {
        public partial class USBHub2x4 : IDisposable
        {
            private unsafe aUSBHub2x4* _aUSBHub2x4;

            /// <summary>
            /// Creates the native device object and lays the wrappers over it.
            /// </summary>
            public unsafe USBHub2x4()
            {
                _aUSBHub2x4 = NativeHeap.New<aUSBHub2x4>();
                init();
            }

            ~USBHub2x4()
            {
                Dispose(false);
            }

            /// <summary>
            /// Module object for this device.
            /// </summary>
            public ModuleClass module { get; set; }
            /// <summary>
            /// App objects for this devices.
            /// </summary>
            public AppClass[] app { get; set; }
            /// <summary>
            /// Pointer objects for this devices.
            /// </summary>
            public PointerClass[] pointer { get; set; }
            /// <summary>
            /// Store objects for this devices.
            /// </summary>
            public StoreClass[] store { get; set; }
            /// <summary>
            /// System object for this device.
            /// </summary>
            public SystemClass system { get; set; }
            /// <summary>
            /// Temperature object for this device.
            /// </summary>
            public TemperatureClass temperature { get; set; }
            /// <summary>
            /// Timer objects for this devices.
            /// </summary>
            public TimerClass[] timer { get; set; }
            /// <summary>
            /// USB object for this device.
            /// </summary>
            public USBClass usb { get; set; }
            /// <summary>
            /// Hub object for this device.
            /// </summary>
            public HubClass hub { get; set; }

            /// <summary>
            /// Layout from the device base: module 0, hub 12 to 68, app 68 to 100, pointer 100 to
            /// 132, store 132 to 148, system 148, temperature 156, timer 164 to 228, usb 228.
            /// </summary>
            private unsafe void init()
            {
                byte* native = (byte*)_aUSBHub2x4;

                module = new ModuleClass((Jalrevan.BrainStem.Module*)_aUSBHub2x4);

                app = new AppClass[4];
                for (int index = 0; index < app.Length; index++)
                {
                    // app[3] is at 68 + 24 = 92. The block ends at 100, where pointer starts.
                    app[index] = new AppClass((Jalrevan.BrainStem.AppClass*)(native + 68 + index * 8));
                }

                pointer = new PointerClass[4];
                for (int index = 0; index < pointer.Length; index++)
                {
                    pointer[index] = new PointerClass((Jalrevan.BrainStem.PointerClass*)(native + 100 + index * 8));
                }

                // Created before store even though store lies lower in memory, at 132 to 148.
                system = new SystemClass((Jalrevan.BrainStem.SystemClass*)(native + 148));

                store = new StoreClass[2];
                for (int index = 0; index < store.Length; index++)
                {
                    store[index] = new StoreClass((Jalrevan.BrainStem.StoreClass*)(native + 132 + index * 8));
                }

                temperature = new TemperatureClass((Jalrevan.BrainStem.TemperatureClass*)(native + 156));

                timer = new TimerClass[8];
                for (int index = 0; index < timer.Length; index++)
                {
                    // timer[7] is at 164 + 56 = 220. The block ends at 228, the usb offset.
                    timer[index] = new TimerClass((Jalrevan.BrainStem.TimerClass*)(native + 164 + index * 8));
                }

                usb = new USBClass((Jalrevan.BrainStem.USBClass*)(native + 228));
                // The hub pointer is typed as this device's own nested native hub struct rather
                // than a shared subsystem type. Its ports are laid out relative to this address,
                // not to the device base.
                hub = new HubClass((aUSBHub2x4.HubClass*)(native + 12));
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
                NativeHeap.Delete(_aUSBHub2x4);
                _aUSBHub2x4 = null;
            }

            /// <summary>
            /// Dispose and the finalizer both release the native device object, once, whichever comes
            /// first.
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
                Dispose(true);
                GC.SuppressFinalize(this);
                // Stops the finalizer from running while Dispose is still executing.
                GC.KeepAlive(this);
            }

            #pragma warning disable 108
            public partial class HubClass : USBSystemClass
            {
                /// <summary>
                /// Points 12 bytes into the owning device's native block. The owning device
                /// controls the lifetime of that block.
                /// </summary>
                private unsafe aUSBHub2x4.HubClass* _hub;

                /// <summary>
                /// Refers to the hub entity inside the device object and builds its ports.
                /// </summary>
                internal unsafe HubClass(aUSBHub2x4.HubClass* hub) : base((Jalrevan.BrainStem.USBSystemClass*)hub)
                {
                    _hub = hub;
                    init();
                }

                ///<summary> Port object for the device. </summary>
                /// Port class
                public PortClass[] port { get; set; }

                /// <summary>
                /// Nothing to release at this level; the work is done by the base class dispose.
                /// </summary>
                private void ReleaseManaged()
                {
                }

                private void ReleaseNative()
                {
                }

                /// <summary>
                /// Ports begin 8 bytes past the hub base with an 8-byte stride: port[3] is at hub +
                /// 32, which is device + 44.
                /// </summary>
                private unsafe void init()
                {
                    byte* native = (byte*)_hub;

                    port = new PortClass[4];
                    for (int index = 0; index < port.Length; index++)
                    {
                        port[index] = new PortClass((Jalrevan.BrainStem.PortClass*)(native + 8 + index * 8));
                    }
                }

                [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
                protected override void Dispose(bool disposing)
                {
                    // Each branch runs the base release in finally, so the base class is always
                    // disposed with the same flag even if the local release throws.
                    if (disposing)
                    {
                        try
                        {
                            ReleaseManaged();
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
                            ReleaseNative();
                        }
                        finally
                        {
                            base.Dispose(false);
                        }
                    }
                }
            }
            #pragma warning restore 108
        }
    }
}
#pragma warning restore 108
