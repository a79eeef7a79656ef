/*
 * Runs every device type through two checks. The first walks its public properties, drives one
 * setter on each entity wrapper, nested ones included, and compares the module's received calls.
 * The second disposes or finalizes the device, which must end the connection and bring the native
 * heap back to its starting count. Walk builds the expected list in the same order as it makes the
 * calls, so the comparison is order-sensitive.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Jalrevan.BrainStem;
using Jalrevan.BrainStem2CLI;
using Xunit;

namespace BrainStem2CLI.Tests
{
    public class DeviceTests
    {
        public static readonly TheoryData<Type> Devices = new TheoryData<Type>
        {
            typeof(USBStem), typeof(EtherStem), typeof(MTMUSBStem), typeof(MTMEtherStem),
            typeof(MTMIOSerial), typeof(MTMLoad1), typeof(MTMPM1), typeof(MTMRelay), typeof(MTMDAQ1),
            typeof(MTMDAQ2), typeof(USBHub2x4), typeof(USBHub3p), typeof(USBHub3c), typeof(USBExt3c),
            typeof(USBCSwitch), typeof(USBCSwitchPro), typeof(PD3M),
        };

        /// <summary>
        /// A setter on each single wrapper and on the first and last of each array, hub ports
        /// included, reaches the module with that wrapper's own index.
        /// </summary>
        [Theory]
        [MemberData(nameof(Devices))]
        public void EveryWrapperDrivesItsOwnSlot(Type type)
        {
            using var device = (IDisposable)Activator.CreateInstance(type);
            uint serial = Bench.Connect(device);
            var expected = new List<string>();
            Walk(device, expected);

            Assert.NotEmpty(expected);
            // The received calls are compared as a whole, so an extra call, a missing call or a
            // wrong index fails; a one-element array adds index 0 twice, once as first and once as
            // last.
            Assert.Equal(expected, Array.ConvertAll(Hardware.Received(serial), command => command.ToString()));
        }

        [Theory]
        [MemberData(nameof(Devices))]
        public void DisposeOrFinalizerFreesTheDeviceOnceAndEndsItsConnection(Type type)
        {
            int live = NativeHeap.LiveCount;
            var device = (IDisposable)Activator.CreateInstance(type);
            uint serial = Bench.Connect(device);
            device.Dispose();
            Assert.False(Hardware.IsConnected(serial));
            // A second Dispose must not free again: a double free or a leak would move LiveCount
            // away from live.
            device.Dispose();
            Assert.Equal(live, NativeHeap.LiveCount);

            // ConnectAndDrop is not inlined, so no reference to its device stays in this frame and
            // the collector can finalize it.
            serial = ConnectAndDrop(type);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.False(Hardware.IsConnected(serial));
            Assert.Equal(live, NativeHeap.LiveCount);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint ConnectAndDrop(Type type)
        {
            uint serial = Bench.Connect(Activator.CreateInstance(type));
            Assert.True(Hardware.IsConnected(serial));
            return serial;
        }

        private static void Walk(object owner, List<string> expected)
        {
            foreach (var property in owner.GetType().GetProperties())
            {
                object value = property.GetValue(owner);
                // Only USBCSwitchPro.timer may be null; after the assert, a null value matches no
                // case below.
                if (value == null)
                {
                    // No layout is given for this one wrapper, so it stays unset.
                    Assert.Equal("USBCSwitchPro.timer", $"{owner.GetType().Name}.{property.Name}");
                }
                switch (value)
                {
                    case EntityClass entity:
                        Drive(entity, 0, expected);
                        // Recursing reaches wrappers held by a wrapper, such as the ports under a
                        // hub's hub property.
                        Walk(entity, expected);
                        break;
                    case EntityClass[] entities:
                        Drive(entities[0], 0, expected);
                        Drive(entities[^1], entities.Length - 1, expected);
                        break;
                }
            }
        }

        private static void Drive(EntityClass entity, int index, List<string> expected)
        {
            // Bench.Drive gives null for TemperatureClass, so such an entity adds no expected
            // call.
            if (Bench.Drive(entity) is (aErr result, string name))
            {
                Assert.Equal(aErr.aErrNone, result);
                expected.Add($"{index} {name}(1)");
            }
        }
    }
}
