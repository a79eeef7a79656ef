/*
 * Checks VersionClass packing, parsing, legacy detection, reporting of its own version and
 * three-part comparisons, all on one instance that is disposed at the end.
 */
using Jalrevan.BrainStem2CLI;
using Xunit;

namespace BrainStem2CLI.Tests
{
    public class VersionClassTests
    {
        [Fact]
        public void PacksParsesAndComparesVersions()
        {
            using var version = new VersionClass();
            uint build = version.Pack(3, 14, 255);
            Assert.False(version.IsLegacyFormat(build));
            // Round-trips 3.14.255 through Pack and the three Parse methods; the patch comes back
            // as a uint.
            Assert.Equal((3, 14, 255u), (version.ParseMajor(build), version.ParseMinor(build), version.ParsePatch(build)));
            Assert.Equal((0, 0, 7u), (version.ParseMajor(version.Pack(0, 0, 7)), version.ParseMinor(version.Pack(0, 0, 7)), version.ParsePatch(version.Pack(0, 0, 7))));

            // Legacy packing: major, minor and patch in bits 12..15, 8..11 and 0..7.
            uint legacy = 0x2A05;
            Assert.True(version.IsLegacyFormat(legacy));
            // 0x2A05 splits into 0x2, 0xA and 0x05, giving 2.10.5.
            Assert.Equal((2, 10, 5u), (version.ParseMajor(legacy), version.ParseMinor(legacy), version.ParsePatch(legacy)));

            byte major = version.GetMajor(), minor = version.GetMinor(), patch = (byte)version.GetPatch();
            Assert.Equal($"{major}.{minor}.{patch}", version.GetString());
            Assert.True(version.IsAtLeast(major, minor, patch));
            // The instance's own version must pass IsAtLeast against itself and fail against a
            // patch one higher.
            Assert.False(version.IsAtLeast(major, minor, (byte)(patch + 1)));

            // IsAtLeastCompare asks whether the first triple is at least the second. Major decides
            // first (2.0.0 beats 1.9.9), then minor, then patch, and equal triples pass.
            Assert.True(version.IsAtLeastCompare(2, 0, 0, 1, 9, 9));
            Assert.False(version.IsAtLeastCompare(1, 9, 9, 2, 0, 0));
            Assert.True(version.IsAtLeastCompare(1, 3, 0, 1, 2, 9));
            Assert.False(version.IsAtLeastCompare(1, 2, 3, 1, 2, 4));
            Assert.True(version.IsAtLeastCompare(1, 2, 3, 1, 2, 3));
        }
    }
}
