/*
 * Checks that a hub's calls fail with aErrConnection until connectFromSpec succeeds over a USB
 * link to a serial that was attached.
 */
using Jalrevan.BrainStem;
using Jalrevan.BrainStem2CLI;
using Xunit;

namespace BrainStem2CLI.Tests
{
    public class ConnectTests
    {
        [Fact]
        public void ConnectsOnlyToAnAttachedSerialOverAValidLink()
        {
            using var hub = new USBHub3p();
            Assert.Equal(aErr.aErrConnection, hub.system.setLED(1));

            // An INVALID link type is refused with aErrParam before any serial matters.
            Assert.Equal(aErr.aErrParam, hub.module.connectFromSpec(Bench.Spec(m_linkType.INVALID, 901)));
            Hardware.Attach(901);
            // Serial 902 was never attached, so this fails with aErrNotFound and, as the next line
            // shows, leaves the hub unconnected.
            Assert.Equal(aErr.aErrNotFound, hub.module.connectFromSpec(Bench.Spec(m_linkType.USB, 902)));
            Assert.Equal(aErr.aErrConnection, hub.system.setLED(1));

            Assert.Equal(aErr.aErrNone, hub.module.connectFromSpec(Bench.Spec(m_linkType.USB, 901)));
            Assert.Equal(aErr.aErrNone, hub.system.setLED(1));
            // Expect demands exactly one received call, so the setLED attempts made before
            // connecting never reached module 901.
            Bench.Expect(901, 0, "pModule_system_setLED(1)");
        }
    }
}
