// Stand-in for the native library's aVersion functions that VersionClass calls. The stand-in
// library's own version is Major.Minor.Patch below.
//
// Build numbers come in two packings:
// - current: major in bits 24..31, minor in bits 16..23, patch in bits 0..15. Pack writes this.
// - legacy: a number below 0x10000, with major in bits 12..15, minor in bits 8..11 and patch in
//   bits 0..7. IsLegacyFormat tells it apart by that bound, and the Parse functions read it.
// The only current numbers below the bound are 0.0.patch, which both packings read alike.
using System;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    public partial class VersionClass
    {
        private const byte Major = 2;
        private const byte Minor = 7;
        private const uint Patch = 1;
        private const uint LegacyBound = 0x10000;

        private static readonly IntPtr VersionString = Marshal.StringToHGlobalAnsi($"{Major}.{Minor}.{Patch}");

        private static bool aVersion_IsLegacyFormat(uint build) => build < LegacyBound;

        private static byte aVersion_ParseMajor(uint build) => (byte)(aVersion_IsLegacyFormat(build) ? build >> 12 : build >> 24);

        private static byte aVersion_ParseMinor(uint build) => (byte)(aVersion_IsLegacyFormat(build) ? (build >> 8) & 0xF : (build >> 16) & 0xFF);

        private static uint aVersion_ParsePatch(uint build) => aVersion_IsLegacyFormat(build) ? build & 0xFF : build & 0xFFFF;

        private static uint aVersion_Pack(byte major, byte minor, byte patch) => (uint)major << 24 | (uint)minor << 16 | patch;

        private static byte aVersion_GetMajor() => Major;

        private static byte aVersion_GetMinor() => Minor;

        private static uint aVersion_GetPatch() => Patch;

        private static unsafe sbyte* aVersion_GetString() => (sbyte*)VersionString;

        private static bool aVersion_IsAtLeast(byte major, byte minor, byte patch) => aVersion_IsAtLeastCompare(Major, Minor, Patch, major, minor, patch);

        private static bool aVersion_IsAtLeastCompare(byte major_lhs, byte minor_lhs, uint patch_lhs, byte major_rhs, byte minor_rhs, uint patch_rhs)
        {
            if (major_lhs != major_rhs)
            {
                return major_lhs > major_rhs;
            }
            if (minor_lhs != minor_rhs)
            {
                return minor_lhs > minor_rhs;
            }
            return patch_lhs >= patch_rhs;
        }
    }
}
