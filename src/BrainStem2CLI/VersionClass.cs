/*
 * Exposes native aVersion_ functions as instance methods. Each method except GetString forwards
 * its arguments to the matching function and returns the result unchanged, while GetString copies
 * native text into a managed string. The class holds no native memory, so its Dispose pattern does
 * no work and it has no finalizer.
 */
using System.Runtime.InteropServices ;
using System ;
using System.Runtime.CompilerServices ;
using System.Runtime.ExceptionServices ;
using System.Windows ;
using System.Security ;
using System.Resources ;
using vc.cppcli.attributes.ai;
using CrtImplementationDetails;

namespace Jalrevan.BrainStem2CLI
{
    public partial class VersionClass : IDisposable
    {
        unsafe private void _Dispose()
        {
        }

        unsafe private void _init()
        {
        }

        public VersionClass()
        {
        }

        /// <summary>
        /// The Parse methods take a packed build value and return what the native function
        /// extracts. This wrapper adds no checks of its own.
        /// </summary>
        public byte ParseMajor(uint build)
        {
            byte retVal = aVersion_ParseMajor(build);
            // KeepAlive keeps this instance reachable until the native call returns. Every method
            // here repeats this pattern except GetString.
            GC.KeepAlive(this);
            return retVal;
        }

        public byte ParseMinor(uint build)
        {
            byte retVal = aVersion_ParseMinor(build);
            GC.KeepAlive(this);
            return retVal;
        }

        public uint ParsePatch(uint build)
        {
            uint retVal = aVersion_ParsePatch(build);
            GC.KeepAlive(this);
            return retVal;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsLegacyFormat(uint build)
        {
            bool retVal = aVersion_IsLegacyFormat(build);
            GC.KeepAlive(this);
            return retVal;
        }

        public byte GetMajor()
        {
            byte retVal = aVersion_GetMajor();
            GC.KeepAlive(this);
            return retVal;
        }

        public byte GetMinor()
        {
            byte retVal = aVersion_GetMinor();
            GC.KeepAlive(this);
            return retVal;
        }

        public uint GetPatch()
        {
            uint retVal = aVersion_GetPatch();
            GC.KeepAlive(this);
            return retVal;
        }

        unsafe public string GetString()
        {
            // Copies the characters at the returned pointer, up to the terminating null, into a
            // new managed string.
            var retVal = new string(aVersion_GetString());
			return retVal;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsAtLeast(byte major, byte minor, byte patch)
        {
            bool retVal = aVersion_IsAtLeast(major, minor, patch);
            GC.KeepAlive(this);
            return retVal;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsAtLeastCompare(byte major_lhs, byte minor_lhs, byte patch_lhs, byte major_rhs, byte minor_rhs, byte patch_rhs)
        {
            bool retVal = aVersion_IsAtLeastCompare(major_lhs, minor_lhs, patch_lhs, major_rhs, minor_rhs, patch_rhs);
            GC.KeepAlive(this);
            return retVal;
        }

        /// <summary>
        /// Hands the three parts to the native function and returns the uint it produces unchanged.
        /// </summary>
        public uint Pack(byte major, byte minor, byte patch)
        {
            uint retVal = aVersion_Pack(major, minor, patch);
            GC.KeepAlive(this);
            return retVal;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing false nothing runs, and _Dispose is empty, so neither path releases
            // anything.
            if (disposing)
            {
                _Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
