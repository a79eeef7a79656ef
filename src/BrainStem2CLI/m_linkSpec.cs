/*
 * Describes a link to a module: common identifying numbers, then a transport block where USB, IP
 * and serial details share the same memory.
 */
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    public struct m_linkSpec
    {
        // Each structure contains type information at the beginning
        public m_linkType type;

        public uint serial_num;
        public uint module;
        public uint router;
        public uint router_serial_num;
        public uint model;

        public struct m_usb
        {
            public uint usb_id;
        }

        public struct m_ip
        {
            public uint ip_address;
            public uint ip_port;
        }

        /// <summary>
        /// Pack = 2 allows 2-byte alignment, so port follows baudrate at offset 4 without extra
        /// padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2), System.Runtime.CompilerServices.UnsafeValueType]
        public unsafe struct m_serial
        {
            public uint baudrate;
            /// <summary>
            /// Size = 100 reserves a fixed 100-byte buffer, though only its first byte is declared.
            /// </summary>
            [StructLayout(LayoutKind.Explicit, Pack = 8, Size = 100), System.Runtime.CompilerServices.UnsafeValueType]
            public unsafe struct m_port
            {
                [FieldOffset(0)]
                byte port_data;
            };
            public m_port port;
        }

        [StructLayout(LayoutKind.Explicit, Pack = 8)]
        public struct m_t
        {
            /// <summary>
            /// All three members start at offset 0, so writing one overwrites the others.
            /// </summary>
            [FieldOffset(0)]
            public m_usb usb;
            [FieldOffset(0)]
            public m_ip ip;
            [FieldOffset(0)]
            public m_serial serial;
        }
        public m_t t;
    }
}
