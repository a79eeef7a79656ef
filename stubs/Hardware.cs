// Stand-in for the hardware behind the native library: BrainStem modules attached by serial
// number, each keeping a record of the commands it received, and the USB devices plugged
// downstream. Tests and the example attach and plug here, then read what each module received.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Jalrevan.BrainStem2CLI;

namespace Jalrevan.BrainStem
{
    /// <summary>
    /// One command a module received: the entity's index, the native function's name and its
    /// arguments.
    /// </summary>
    public sealed class Command
    {
        public readonly byte Index;
        public readonly string Name;
        public readonly object[] Args;

        internal Command(byte index, string name, object[] args)
        {
            Index = index;
            Name = name;
            Args = args;
        }

        public override string ToString()
        {
            return $"{Index} {Name}({string.Join(", ", Args)})";
        }
    }

    public static unsafe class Hardware
    {
        private static readonly object Gate = new object();
        private static readonly Dictionary<uint, List<Command>> Attached = new Dictionary<uint, List<Command>>();
        private static readonly Dictionary<int, uint> Connections = new Dictionary<int, uint>();
        private static readonly List<global::DeviceNode> Plugged = new List<global::DeviceNode>();

        /// <summary>
        /// Attaches a module with this serial number, ready to be connected to.
        /// </summary>
        public static void Attach(uint serialNumber)
        {
            lock (Gate)
            {
                Attached.TryAdd(serialNumber, new List<Command>());
            }
        }

        /// <summary>
        /// Plugs a USB device into port hubPort of the hub with serial number hubSerialNumber.
        /// </summary>
        public static void Plug(uint hubSerialNumber, byte hubPort, ushort idVendor, ushort idProduct, int speed, string productName, string serialNumber, string manufacturer)
        {
            global::DeviceNode node = new global::DeviceNode { hubSerialNumber = hubSerialNumber, hubPort = hubPort, idVendor = idVendor, idProduct = idProduct, speed = speed };
            Copy(node.productName, productName);
            Copy(node.serialNumber, serialNumber);
            Copy(node.manufacturer, manufacturer);
            lock (Gate)
            {
                Plugged.Add(node);
            }
        }

        public static bool IsConnected(uint serialNumber)
        {
            lock (Gate)
            {
                return Connections.ContainsValue(serialNumber);
            }
        }

        /// <summary>
        /// The commands the module with this serial number received, oldest first.
        /// </summary>
        public static Command[] Received(uint serialNumber)
        {
            lock (Gate)
            {
                return Attached[serialNumber].ToArray();
            }
        }

        internal static void Bind(void* entity, Module* module, byte index)
        {
            ((Entity*)entity)->module = module->handle;
            ((Entity*)entity)->index = index;
        }

        internal static global::aErr Connect(Module* module, m_linkSpec* spec)
        {
            lock (Gate)
            {
                if (spec->type == m_linkType.INVALID)
                {
                    return global::aErr.aErrParam;
                }
                if (!Attached.ContainsKey(spec->serial_num))
                {
                    return global::aErr.aErrNotFound;
                }
                Connections[module->handle] = spec->serial_num;
                return global::aErr.aErrNone;
            }
        }

        internal static void Disconnect(int handle)
        {
            lock (Gate)
            {
                Connections.Remove(handle);
            }
        }

        /// <summary>
        /// Hands the command to the module the entity is bound to, if that module is connected.
        /// </summary>
        internal static global::aErr Send(void* entity, object a = null, object b = null, object c = null, [CallerMemberName] string name = null)
        {
            Entity* target = (Entity*)entity;
            lock (Gate)
            {
                if (target->module == 0 || !Connections.TryGetValue(target->module, out uint serial))
                {
                    return global::aErr.aErrConnection;
                }
                Attached[serial].Add(new Command(target->index, name, Array.FindAll(new[] { a, b, c }, arg => arg != null)));
                return global::aErr.aErrNone;
            }
        }

        /// <summary>
        /// Copies at most max plugged devices into a new native array.
        /// </summary>
        internal static global::aErr ListDownstream(global::DeviceNode** list, uint max, uint* count)
        {
            lock (Gate)
            {
                uint found = (uint)Math.Min(Plugged.Count, max);
                global::DeviceNode* nodes = NativeHeap.New<global::DeviceNode>(found);
                for (int i = 0; i < found; i++)
                {
                    nodes[i] = Plugged[i];
                }
                *list = nodes;
                *count = found;
                return global::aErr.aErrNone;
            }
        }

        private static void Copy(byte* slot, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            for (int i = 0; i < bytes.Length && i < 254; i++)
            {
                slot[i] = bytes[i];
            }
        }
    }
}
