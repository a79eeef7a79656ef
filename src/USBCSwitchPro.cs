//CPPCLI Bindings

using System;

#pragma warning disable 108
namespace Jalrevan
{
    namespace BrainStem2CLI
    {
        public partial class USBCSwitchPro : IDisposable
        {
            private unsafe aUSBCSwitchPro* _aUSBCSwitchPro;

            /// <summary>
            /// Creates the native device object and lays the wrappers over it.
            /// </summary>
            public unsafe USBCSwitchPro()
            {
                _aUSBCSwitchPro = NativeHeap.New<aUSBCSwitchPro>();
                init();
            }

            ~USBCSwitchPro()
            {
                Dispose(false);
            }

            /// <summary>
            /// Module object for this device.
            /// </summary>
            public ModuleClass module { get; set; }
            /// <summary>
            /// Rail objects for this devices.
            /// </summary>
            public RailClass[] rail { get; set; }
            /// <summary>
            /// Store objects for this devices.
            /// </summary>
            public StoreClass[] store { get; set; }
            /// <summary>
            /// System object for this device.
            /// </summary>
            public SystemClass system { get; set; }
            /// <summary>
            /// Temperature objects for this devices.
            /// </summary>
            public TemperatureClass[] temperature { get; set; }
            /// <summary>
            /// Timer objects for this devices.
            /// </summary>
            public TimerClass[] timer { get; set; }
            /// <summary>
            /// I2C object for this device.
            /// </summary>
            public I2CClass[] i2c { get; set; }
            /// <summary>
            /// USB object for this device.
            /// </summary>
            public USBClass usb { get; set; }
            /// <summary>
            /// UART objects for this devices.
            /// </summary>
            public UARTClass[] uart { get; set; }
            /// <summary>
            /// Port objects for this devices.
            /// </summary>
            public PortClass[] port { get; set; }
            /// <summary>
            /// PowerDelivery objects for this devices.
            /// </summary>
            public PowerDeliveryClass[] pd { get; set; }
            /// <summary>
            /// Mux object for this device.
            /// </summary>
            public MuxClass mux { get; set; }
            /// <summary>
            /// Digital objects for this devices.
            /// </summary>
            public DigitalClass[] digital { get; set; }

            /// <summary>
            /// Layout from the device base: pd 12 to 60, rail 60, store 68 to 92, system 92,
            /// temperature 100 to 140, i2c 140, usb 152, uart 160 to 176, port 176 to 224, mux 224,
            /// digital 232. Build order differs from memory order, so any count change must be
            /// checked against these offsets.
            /// </summary>
            private unsafe void init()
            {
                byte* native = (byte*)_aUSBCSwitchPro;

                // Module wraps the device base at offset 0.
                module = new ModuleClass((Jalrevan.BrainStem.Module*)_aUSBCSwitchPro);

                rail = new RailClass[1];
                for (int index = 0; index < rail.Length; index++)
                {
                    rail[index] = new RailClass((Jalrevan.BrainStem.RailClass*)(native + 60 + index * 8));
                }

                store = new StoreClass[3];
                for (int index = 0; index < store.Length; index++)
                {
                    // store[2] is at 68 + 2 * 8 = 84. The block ends at 92, the system offset.
                    store[index] = new StoreClass((Jalrevan.BrainStem.StoreClass*)(native + 68 + index * 8));
                }

                system = new SystemClass((Jalrevan.BrainStem.SystemClass*)(native + 92));

                temperature = new TemperatureClass[5];
                for (int index = 0; index < temperature.Length; index++)
                {
                    // Five entries of 8 bytes span 100 to 140, where the single I2C entry begins.
                    temperature[index] = new TemperatureClass((Jalrevan.BrainStem.TemperatureClass*)(native + 100 + index * 8));
                }

                i2c = new I2CClass[1];
                // One I2C entry of 12 bytes (140 to 152) comes before usb at 152. This matches the
                // 12-byte I2C stride used on other devices.
                i2c[0] = new I2CClass((Jalrevan.BrainStem.I2CClass*)(native + 140));

                usb = new USBClass((Jalrevan.BrainStem.USBClass*)(native + 152));

                uart = new UARTClass[2];
                for (int index = 0; index < uart.Length; index++)
                {
                    uart[index] = new UARTClass((Jalrevan.BrainStem.UARTClass*)(native + 160 + index * 8));
                }

                port = new PortClass[6];
                for (int index = 0; index < port.Length; index++)
                {
                    // port[5] is at 176 + 40 = 216. The block ends at 224, where mux sits.
                    port[index] = new PortClass((Jalrevan.BrainStem.PortClass*)(native + 176 + index * 8));
                }

                pd = new PowerDeliveryClass[6];
                for (int index = 0; index < pd.Length; index++)
                {
                    // This block lies lowest in memory even though it is built near the end: pd[0]
                    // is at 12 and pd[5] at 52, ending at 60 where rail begins.
                    pd[index] = new PowerDeliveryClass((Jalrevan.BrainStem.PowerDeliveryClass*)(native + 12 + index * 8));
                }

                mux = new MuxClass((Jalrevan.BrainStem.MuxClass*)(native + 224));

                digital = new DigitalClass[1];
                for (int index = 0; index < digital.Length; index++)
                {
                    digital[index] = new DigitalClass((Jalrevan.BrainStem.DigitalClass*)(native + 232 + index * 8));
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
                NativeHeap.Delete(_aUSBCSwitchPro);
                _aUSBCSwitchPro = null;
            }

            /// <summary>
            /// A true argument, from Dispose, and a false argument, from finalization, both release
            /// the native device object, once.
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
                // Keeps the instance reachable until Dispose has finished.
                GC.KeepAlive(this);
            }
        }
    }
}
#pragma warning restore 108
