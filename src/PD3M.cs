//CPPCLI Bindings

using System;

#pragma warning disable 108
namespace Jalrevan
{
    namespace BrainStem2CLI
    {
        public partial class PD3M : IDisposable
        {
            private unsafe aPD3M* _aPD3M;

            /// <summary>
            /// Creates the native device object and lays the wrappers over it.
            /// </summary>
            public unsafe PD3M()
            {
                _aPD3M = NativeHeap.New<aPD3M>();
                init();
            }

            ~PD3M()
            {
                Dispose(false);
            }

            /// <summary>
            /// Module object for this device.
            /// </summary>
            public ModuleClass module { get; set; }
            /// <summary>
            /// Port object for this device.
            /// </summary>
            public PortClass port { get; set; }
            /// <summary>
            /// PowerDelivery object for this device.
            /// </summary>
            public PowerDeliveryClass pd { get; set; }
            /// <summary>
            /// System object for this device.
            /// </summary>
            public SystemClass system { get; set; }

            /// <summary>
            /// Layout from the device base: module at 0, system at 12, pd at 20, port at 28. The
            /// statements below assign them in a different order from their offsets.
            /// </summary>
            private unsafe void init()
            {
                byte* native = (byte*)_aPD3M;

                // The module wrapper shares the device base address at offset 0.
                module = new ModuleClass((Jalrevan.BrainStem.Module*)_aPD3M);
                pd = new PowerDeliveryClass((Jalrevan.BrainStem.PowerDeliveryClass*)(native + 20));
                port = new PortClass((Jalrevan.BrainStem.PortClass*)(native + 28));
                // System comes first in memory at 12, eight bytes before pd, even though it is
                // created last.
                system = new SystemClass((Jalrevan.BrainStem.SystemClass*)(native + 12));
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
                NativeHeap.Delete(_aPD3M);
                _aPD3M = null;
            }

            /// <summary>
            /// An explicit Dispose and the finalizer path both release the native device object, once.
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
                // Keeps this instance alive until the end of Dispose so that finalization cannot
                // overlap the release.
                GC.KeepAlive(this);
            }
        }
    }
}
#pragma warning restore 108
