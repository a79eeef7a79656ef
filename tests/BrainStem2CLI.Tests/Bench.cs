using System;
using System.Linq;
using System.Threading;
using Jalrevan.BrainStem;
using Jalrevan.BrainStem2CLI;
using Xunit;

// The stand-in's modules and heap are process-wide, and some tests count live native blocks.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrainStem2CLI.Tests
{
    /// <summary>
    /// Attaches a stand-in module under a serial number of its own and connects to it, then reads
    /// back what that module received.
    /// </summary>
    internal static class Bench
    {
        private static int lastSerial = 10000;

        public static m_linkSpec Spec(m_linkType type, uint serial)
        {
            return new m_linkSpec { type = type, serial_num = serial };
        }

        public static uint Connect(ModuleClass module)
        {
            uint serial = (uint)Interlocked.Increment(ref lastSerial);
            Hardware.Attach(serial);
            Assert.Equal(aErr.aErrNone, module.connectFromSpec(Spec(m_linkType.USB, serial)));
            return serial;
        }

        public static uint Connect(object device)
        {
            return Connect((ModuleClass)device.GetType().GetProperty("module").GetValue(device));
        }

        public static void AllNone(params aErr[] results)
        {
            Assert.All(results, result => Assert.Equal(aErr.aErrNone, result));
        }

        /// <summary>
        /// Checks that the module received exactly these calls, each from the entity at index.
        /// </summary>
        public static void Expect(uint serial, byte index, params string[] calls)
        {
            Assert.Equal(calls.Select(call => $"{index} {call}"), Hardware.Received(serial).Select(command => command.ToString()));
        }

        /// <summary>
        /// Calls one setter of the entity and gives its result and the native name it should reach;
        /// null for TemperatureClass, which has no setter.
        /// </summary>
        public static (aErr, string)? Drive(EntityClass entity)
        {
            switch (entity)
            {
                case AnalogClass e: return (e.setEnable(1), "analogSetEnable");
                case AppClass e: return (e.execute(1), "appExecute");
                case ClockClass e: return (e.setDay(1), "clockSetDay");
                case DigitalClass e: return (e.setState(1), "digitalSetState");
                case EqualizerClass e: return (e.setTransmitterConfig(1), "equalizerSetTransmitterConfig");
                case EthernetClass e: return (e.setEnabled(1), "ethernetSetEnabled");
                case HDBaseTClass e: return (e.setLinkRole(1), "hDBaseTSetLinkRole");
                case I2CClass e: return (e.setSpeed(1), "i2cSetSpeed");
                case MuxClass e: return (e.setEnable(1), "muxSetEnable");
                case PoEClass e: return (e.setPowerMode(1), "poeSetPowerMode");
                case PointerClass e: return (e.setMode(1), "pointerSetMode");
                case PortClass e: return (e.setEnabled(1), "setEnabled");
                case PowerDeliveryClass e: return (e.setPowerRole(1), "setPowerRole");
                case RailClass e: return (e.setEnable(1), "pModule_ioCurrent_setEnable");
                case RCServoClass e: return (e.setEnable(1), "pModule_rcservo_setEnable");
                case RelayClass e: return (e.setEnable(1), "pModule_relay_setEnable");
                case SignalClass e: return (e.setEnable(1), "pModule_signal_setEnable");
                case StoreClass e: return (e.slotEnable(1), "pModule_store_slotEnable");
                case SystemClass e: return (e.setLED(1), "pModule_system_setLED");
                case TimerClass e: return (e.setMode(1), "pModule_timer_setMode");
                case UARTClass e: return (e.setEnable(1), "UARTClass_setEnable");
                case USBClass e: return (e.setPortEnable(1), "USBClass_setPortEnable");
                case USBSystemClass e: return (e.setUpstream(1), "bwp");
                default: return null;
            }
        }
    }
}
