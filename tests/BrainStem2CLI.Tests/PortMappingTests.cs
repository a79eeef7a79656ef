/*
 * Drives PortMapping against simulated hardware: first an empty snapshot, then devices registered
 * through Hardware.Plug, then a refresh through update(). NativeHeap.LiveCount checks that native
 * allocations are released.
 */
using System.Linq;
using Jalrevan.BrainStem;
using Jalrevan.BrainStem2CLI;
using Xunit;

namespace BrainStem2CLI.Tests
{
    public class PortMappingTests
    {
        /// <summary>
        /// The only test that plugs devices: it starts with none plugged.
        /// </summary>
        [Fact]
        public void ListsThePluggedDevicesWithAllTheirFields()
        {
            // This is the baseline count. The empty mapping's using block must bring the count
            // back here.
            int live = NativeHeap.LiveCount;
            using (var none = new PortMapping())
            {
                Assert.Equal(aErr.aErrNone, none.lastError);
                Assert.Empty(none.deviceList);
            }

            Hardware.Plug(7001, 2, 0x1234, 0xABCD, (int)PORT_SPEED.HIGH_SPEED, "Widget", "W-0001", "Acme");
            // Hex ids print in decimal (0x0F0F is 3855). The empty serial leaves two spaces
            // between the name and the maker.
            Hardware.Plug(7002, 255, 0x0F0F, 0x0001, (int)PORT_SPEED.SUPER_SPEED_PLUS, new string('p', 254), "", "Maker");
            var map = new PortMapping();
            Assert.Equal(aErr.aErrNone, map.lastError);
            Assert.Equal(new[]
            {
                $"7001 2 4660 43981 HIGH_SPEED Widget W-0001 Acme",
                $"7002 255 3855 1 SUPER_SPEED_PLUS {new string('p', 254)}  Maker",
            }, map.deviceList.Select(node => $"{node.hubSerialNumber} {node.hubPort} {node.idVendor} {node.idProduct} {node.speed} {node.productName} {node.serialNumber} {node.manufacturer}"));

            Hardware.Plug(7001, 3, 1, 2, (int)PORT_SPEED.FULL_SPEED, "Third", "T-3", "Acme");
            Assert.Equal(aErr.aErrNone, map.update());
            // update() refreshes the same object and keeps plug order, so the new device comes
            // last.
            Assert.Equal(new[] { "Widget", new string('p', 254), "Third" }, map.deviceList.Select(node => node.productName));
            Assert.Equal(live + 1, NativeHeap.LiveCount);

            map.Dispose();
            // Disposing twice must leave the count at the baseline.
            map.Dispose();
            Assert.Equal(live, NativeHeap.LiveCount);
        }
    }
}
