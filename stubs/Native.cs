// Stand-in for the native BrainStem library's records: the module, one record for each entity,
// the device objects the wrappers lay their entities over, the downstream device record, the
// native result code, and the native heap that creates and frees them. The real library and the
// hardware are not here; Hardware.cs stands in for what the records connect to.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Native result code. Jalrevan.BrainStem2CLI.aErr is cast from it, so both keep the same numbers.
/// </summary>
internal enum aErr
{
    aErrNone = 0,
    aErrParam = 1,
    aErrNotFound = 2,
    aErrConnection = 3
}

/// <summary>
/// Entity type codes that the port and power-delivery wrappers hand to EntityClass.init.
/// </summary>
internal static class Module
{
    public const byte kBrainStemPort = 36;
    public const byte kBrainStemPowerDelivery = 37;
}

/// <summary>
/// One device plugged downstream of a hub; each string is NUL-terminated in its 255-byte slot.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public unsafe struct DeviceNode
{
    [FieldOffset(0)] public uint hubSerialNumber;
    [FieldOffset(4)] public byte hubPort;
    [FieldOffset(6)] public ushort idVendor;
    [FieldOffset(8)] public ushort idProduct;
    [FieldOffset(12)] public int speed;
    [FieldOffset(16)] public fixed byte productName[255];
    [FieldOffset(271)] public fixed byte serialNumber[255];
    [FieldOffset(526)] public fixed byte manufacturer[255];
}

// The device objects, each sized to the end of its last entity block (see NativeHeap.Layouts).
[StructLayout(LayoutKind.Sequential, Size = 420)] internal struct aUSBStem { }
[StructLayout(LayoutKind.Sequential, Size = 420)] internal struct aEtherStem { }
[StructLayout(LayoutKind.Sequential, Size = 460)] internal struct aMTMUSBStem { }
[StructLayout(LayoutKind.Sequential, Size = 460)] internal struct aMTMEtherStem { }
[StructLayout(LayoutKind.Sequential, Size = 224)] internal struct aMTMLoad1 { }
[StructLayout(LayoutKind.Sequential, Size = 216)] internal struct aMTMPM1 { }
[StructLayout(LayoutKind.Sequential, Size = 240)] internal struct aMTMRelay { }
[StructLayout(LayoutKind.Sequential, Size = 336)] internal struct aMTMDAQ1 { }
[StructLayout(LayoutKind.Sequential, Size = 336)] internal struct aMTMDAQ2 { }
[StructLayout(LayoutKind.Sequential, Size = 68)] internal struct aUSBCSwitch { }
[StructLayout(LayoutKind.Sequential, Size = 240)] internal struct aUSBCSwitchPro { }
[StructLayout(LayoutKind.Sequential, Size = 36)] internal struct aPD3M { }
// Hub devices: the hub's USB system entity comes first and its ports follow at hub + 8.
[StructLayout(LayoutKind.Sequential, Size = 464)] internal struct aMTMIOSerial { [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct HubClass { } }
[StructLayout(LayoutKind.Sequential, Size = 236)] internal struct aUSBHub2x4 { [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct HubClass { } }
[StructLayout(LayoutKind.Sequential, Size = 284)] internal struct aUSBHub3p { [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct HubClass { } }
[StructLayout(LayoutKind.Sequential, Size = 288)] internal struct aUSBHub3c { [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct HubClass { } }
[StructLayout(LayoutKind.Sequential, Size = 276)] internal struct aUSBExt3c { [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct HubClass { } }

/// <summary>
/// The native heap. New gives zeroed memory; a device object also gets a new module handle at
/// offset 0, and each entity slot of its layout is stamped with that handle and its index, as the
/// native device's constructor binds its entities. Delete frees a block once and ends the
/// connection of a device's module.
/// </summary>
public static unsafe class NativeHeap
{
    /// <summary>
    /// Offset, count and stride of each entity block of a device, exactly as its init() reads
    /// them. A hub's own entity is a block of one, and its ports follow at hub + 8.
    /// </summary>
    private static readonly Dictionary<Type, int[]> Layouts = new Dictionary<Type, int[]>
    {
        [typeof(aUSBStem)] = new[] { 12, 4, 8, 44, 4, 8, 76, 1, 8, 84, 15, 8, 204, 2, 12, 228, 4, 8, 260, 8, 8, 324, 3, 8, 348, 1, 8, 356, 8, 8 },
        [typeof(aEtherStem)] = new[] { 44, 4, 8, 76, 1, 8, 84, 15, 8, 204, 2, 12, 228, 4, 8, 260, 8, 8, 324, 3, 8, 348, 1, 8, 356, 8, 8 },
        [typeof(aMTMUSBStem)] = new[] { 44, 4, 8, 76, 1, 8, 84, 15, 8, 204, 2, 12, 228, 4, 8, 260, 8, 8, 324, 5, 8, 364, 3, 8, 388, 1, 8, 396, 8, 8 },
        [typeof(aMTMEtherStem)] = new[] { 44, 4, 8, 76, 1, 8, 84, 15, 8, 204, 2, 12, 228, 4, 8, 260, 8, 8, 324, 5, 8, 364, 3, 8, 388, 1, 8, 396, 8, 8 },
        [typeof(aMTMIOSerial)] = new[] { 12, 1, 8, 20, 4, 8, 60, 4, 8, 92, 8, 8, 156, 1, 12, 168, 4, 8, 200, 4, 8, 232, 3, 8, 256, 8, 8, 320, 5, 8, 360, 2, 8, 376, 1, 8, 384, 1, 8, 392, 8, 8, 456, 1, 8 },
        [typeof(aMTMLoad1)] = new[] { 12, 4, 8, 44, 4, 8, 76, 1, 12, 88, 4, 8, 120, 1, 8, 128, 2, 8, 144, 1, 8, 152, 1, 8, 160, 8, 8 },
        [typeof(aMTMPM1)] = new[] { 12, 4, 8, 44, 2, 8, 60, 1, 12, 72, 4, 8, 104, 2, 8, 120, 2, 8, 136, 1, 8, 144, 1, 8, 152, 8, 8 },
        [typeof(aMTMRelay)] = new[] { 12, 4, 8, 44, 4, 8, 76, 1, 12, 88, 4, 8, 120, 4, 8, 152, 2, 8, 168, 1, 8, 176, 8, 8 },
        [typeof(aMTMDAQ1)] = new[] { 12, 18, 8, 156, 4, 8, 188, 2, 8, 204, 1, 12, 216, 4, 8, 248, 2, 8, 264, 1, 8, 272, 8, 8 },
        [typeof(aMTMDAQ2)] = new[] { 12, 18, 8, 156, 4, 8, 188, 2, 8, 204, 1, 12, 216, 4, 8, 248, 2, 8, 264, 1, 8, 272, 8, 8 },
        [typeof(aUSBHub2x4)] = new[] { 12, 1, 8, 20, 4, 8, 68, 4, 8, 100, 4, 8, 132, 2, 8, 148, 1, 8, 156, 1, 8, 164, 8, 8, 228, 1, 8 },
        [typeof(aUSBHub3p)] = new[] { 12, 1, 8, 20, 8, 8, 116, 4, 8, 148, 4, 8, 180, 2, 8, 196, 1, 8, 204, 1, 8, 212, 8, 8, 276, 1, 8 },
        [typeof(aUSBHub3c)] = new[] { 12, 1, 8, 20, 8, 8, 84, 8, 8, 148, 7, 8, 204, 2, 8, 220, 1, 8, 228, 3, 8, 252, 1, 12, 264, 1, 8, 272, 2, 8 },
        [typeof(aUSBExt3c)] = new[] { 12, 1, 8, 20, 4, 8, 52, 1, 8, 60, 2, 8, 76, 1, 8, 84, 3, 8, 108, 3, 8, 132, 1, 8, 140, 7, 8, 196, 7, 8, 252, 1, 8, 260, 2, 8 },
        [typeof(aUSBCSwitch)] = new[] { 12, 1, 8, 20, 2, 8, 36, 1, 8, 44, 1, 8, 52, 2, 8 },
        [typeof(aUSBCSwitchPro)] = new[] { 12, 6, 8, 60, 1, 8, 68, 3, 8, 92, 1, 8, 100, 5, 8, 140, 1, 12, 152, 1, 8, 160, 2, 8, 176, 6, 8, 224, 1, 8, 232, 1, 8 },
        [typeof(aPD3M)] = new[] { 12, 1, 8, 20, 1, 8, 28, 1, 8 },
    };

    private static readonly HashSet<nint> Live = new HashSet<nint>();
    private static int lastHandle;

    /// <summary>
    /// Number of blocks allocated and not yet freed.
    /// </summary>
    public static int LiveCount
    {
        get { lock (Live) { return Live.Count; } }
    }

    public static T* New<T>(uint count = 1) where T : unmanaged
    {
        T* block = (T*)NativeMemory.AllocZeroed(count, (nuint)sizeof(T));
        lock (Live)
        {
            Live.Add((nint)block);
            if (Layouts.TryGetValue(typeof(T), out int[] layout))
            {
                var module = (Jalrevan.BrainStem.Module*)block;
                module->handle = ++lastHandle;
                for (int row = 0; row < layout.Length; row += 3)
                {
                    for (int i = 0; i < layout[row + 1]; i++)
                    {
                        Jalrevan.BrainStem.Hardware.Bind((byte*)block + layout[row] + i * layout[row + 2], module, (byte)i);
                    }
                }
            }
        }
        return block;
    }

    /// <summary>
    /// Deleting null does nothing, as with the native delete.
    /// </summary>
    public static void Delete<T>(T* block) where T : unmanaged
    {
        if (block == null)
        {
            return;
        }
        lock (Live)
        {
            if (!Live.Remove((nint)block))
            {
                throw new InvalidOperationException("Native block freed twice or never allocated.");
            }
        }
        if (Layouts.ContainsKey(typeof(T)))
        {
            Jalrevan.BrainStem.Hardware.Disconnect(((Jalrevan.BrainStem.Module*)block)->handle);
        }
        NativeMemory.Free(block);
    }
}

namespace Jalrevan.BrainStem
{
    /// <summary>
    /// The native module, at offset 0 of every device object; its handle names its connection.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct Module
    {
        internal int handle;
    }

    /// <summary>
    /// The start every entity record shares: its module's handle and its index.
    /// </summary>
    internal struct Entity
    {
        internal int module;
        internal byte index;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct AnalogClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct AppClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ClockClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct DigitalClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct EqualizerClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct EthernetClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct HDBaseTClass { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct I2CClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MuxClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PoEClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PointerClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PortClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PowerDeliveryClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct RailClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct RCServoClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct RelayClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SignalClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct StoreClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SystemClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TemperatureClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TimerClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UARTClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct USBClass { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct USBSystemClass { }
}
