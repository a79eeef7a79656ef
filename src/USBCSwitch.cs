//CPPCLI Bindings

using System;

#pragma warning disable 108
namespace Jalrevan
{
    namespace BrainStem2CLI
    {
        public partial class USBCSwitch : IDisposable
        {
            private unsafe aUSBCSwitch* _aUSBCSwitch;

            /// <summary>
            /// Creates the native device object and lays the wrappers over it.
            /// </summary>
            public unsafe USBCSwitch()
            {
                _aUSBCSwitch = NativeHeap.New<aUSBCSwitch>();
                init();
            }

            ~USBCSwitch()
            {
                Dispose(false);
            }

            /// <summary>
            /// Module object for this device.
            /// </summary>
            public ModuleClass module { get; set; }
            /// <summary>
            /// Equalizer objects for this devices.
            /// </summary>
            public EqualizerClass[] equalizer { get; set; }
            /// <summary>
            /// Mux object for this device.
            /// </summary>
            public MuxClass mux { get; set; }
            /// <summary>
            /// Store objects for this devices.
            /// </summary>
            public StoreClass[] store { get; set; }
            /// <summary>
            /// System object for this device.
            /// </summary>
            public SystemClass system { get; set; }
            /// <summary>
            /// USB object for this device.
            /// </summary>
            public USBClass usb { get; set; }

            /// <summary>
            /// Layout from the device base: module 0, mux 12, store 20 to 36, system 36, usb 44,
            /// equalizer 52 to 68. Each block must line up with the native device struct.
            /// </summary>
            private unsafe void init()
            {
                byte* native = (byte*)_aUSBCSwitch;

                module = new ModuleClass((Jalrevan.BrainStem.Module*)_aUSBCSwitch);

                equalizer = new EqualizerClass[2];
                for (int index = 0; index < equalizer.Length; index++)
                {
                    // 8-byte stride: equalizer[1] is at 52 + 8 = 60.
                    equalizer[index] = new EqualizerClass((Jalrevan.BrainStem.EqualizerClass*)(native + 52 + index * 8));
                }

                mux = new MuxClass((Jalrevan.BrainStem.MuxClass*)(native + 12));
                system = new SystemClass((Jalrevan.BrainStem.SystemClass*)(native + 36));

                store = new StoreClass[2];
                for (int index = 0; index < store.Length; index++)
                {
                    // store[0] is at 20 and store[1] at 28. The block ends at 36, where system
                    // begins.
                    store[index] = new StoreClass((Jalrevan.BrainStem.StoreClass*)(native + 20 + index * 8));
                }

                usb = new USBClass((Jalrevan.BrainStem.USBClass*)(native + 44));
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
                NativeHeap.Delete(_aUSBCSwitch);
                _aUSBCSwitch = null;
            }

            /// <summary>
            /// The disposing flag selects the explicit or the finalizer release. Either path frees the
            /// native device object, once.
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
                // Prevents finalization from starting before this Dispose call completes.
                GC.KeepAlive(this);
            }
        }
    }
}
#pragma warning restore 108
