// Drives a USBHub3p as a program would. The hardware is the stand-in in stubs/, so the first two
// lines play the hardware's part: a hub module attached under a serial number, and one USB device
// plugged into its port 1.
using System;
using Jalrevan.BrainStem;
using Jalrevan.BrainStem2CLI;

const uint hubSerial = 0x3A7F01;
const uint missingSerial = 0x3A7F02;

Hardware.Attach(hubSerial);
Hardware.Plug(hubSerial, 1, 0x1234, 0x5678, (int)PORT_SPEED.HIGH_SPEED, "Flash Drive", "FD-0042", "Example Devices");

using var hub = new USBHub3p();
Console.WriteLine($"connect to {hubSerial}: {hub.module.connectFromSpec(Usb(hubSerial))}");
Console.WriteLine($"hub.port[1].setPowerEnabled(0): {hub.hub.port[1].setPowerEnabled(0)}");
Console.WriteLine($"system.setLED(1): {hub.system.setLED(1)}");

using var other = new USBHub3p();
Console.WriteLine($"connect to {missingSerial}: {other.module.connectFromSpec(Usb(missingSerial))}");

using var mapping = new PortMapping();
Console.WriteLine($"PortMapping: {mapping.lastError}, {mapping.deviceList.Length} device(s)");
foreach (var node in mapping.deviceList)
{
    Console.WriteLine($"  hub {node.hubSerialNumber} port {node.hubPort}: {node.idVendor:X4}:{node.idProduct:X4} {node.speed} "
        + $"\"{node.productName}\" serial {node.serialNumber} by {node.manufacturer}");
}

using var version = new VersionClass();
Console.WriteLine($"library version: {version.GetString()}");

Console.WriteLine($"module {hubSerial} received:");
foreach (var command in Hardware.Received(hubSerial))
{
    Console.WriteLine($"  entity {command.Index}: {command.Name}({string.Join(", ", command.Args)})");
}

static m_linkSpec Usb(uint serial) => new m_linkSpec { type = m_linkType.USB, serial_num = serial };
