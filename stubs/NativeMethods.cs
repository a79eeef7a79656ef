// Stand-in for the native library's functions that the UART and USB wrappers call, under the
// names they call. Each init binds the entity to its module and index; each setter hands its own
// name and arguments to that module (Hardware.cs).
using Jalrevan.BrainStem;

internal static unsafe class NativeMethods
{
    public static void UARTClass_init(Jalrevan.BrainStem.UARTClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
    /// <summary>
    /// As in Module1, these setters only record their name and arguments with the bound module
    /// instead of reaching a device. They return aErrConnection when that module is not connected,
    /// and aErrNone otherwise.
    /// </summary>
    public static aErr UARTClass_setEnable(Jalrevan.BrainStem.UARTClass* entity, byte enabled) => Hardware.Send(entity, enabled);
    public static aErr UARTClass_setBaudRate(Jalrevan.BrainStem.UARTClass* entity, uint rate) => Hardware.Send(entity, rate);
    public static aErr UARTClass_setProtocol(Jalrevan.BrainStem.UARTClass* entity, byte protocol) => Hardware.Send(entity, protocol);
    public static aErr UARTClass_setLinkChannel(Jalrevan.BrainStem.UARTClass* entity, byte channel) => Hardware.Send(entity, channel);
    public static aErr UARTClass_setStopBits(Jalrevan.BrainStem.UARTClass* entity, byte stopBits) => Hardware.Send(entity, stopBits);
    public static aErr UARTClass_setParity(Jalrevan.BrainStem.UARTClass* entity, byte parity) => Hardware.Send(entity, parity);
    public static aErr UARTClass_setDataBits(Jalrevan.BrainStem.UARTClass* entity, byte dataBits) => Hardware.Send(entity, dataBits);
    public static aErr UARTClass_setFlowControl(Jalrevan.BrainStem.UARTClass* entity, byte flowControl) => Hardware.Send(entity, flowControl);

    public static void USBClass_init(Jalrevan.BrainStem.USBClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
    public static aErr USBClass_setPortEnable(Jalrevan.BrainStem.USBClass* entity, byte channel) => Hardware.Send(entity, channel);
    public static aErr USBClass_setPortDisable(Jalrevan.BrainStem.USBClass* entity, byte channel) => Hardware.Send(entity, channel);
    public static aErr USBClass_setDataEnable(Jalrevan.BrainStem.USBClass* entity, byte channel) => Hardware.Send(entity, channel);
    public static aErr USBClass_setDataDisable(Jalrevan.BrainStem.USBClass* entity, byte channel) => Hardware.Send(entity, channel);
    public static aErr USBClass_setHiSpeedDataEnable(Jalrevan.BrainStem.USBClass* entity, byte channel) => Hardware.Send(entity, channel);
    public static aErr USBClass_setHiSpeedDataDisable(Jalrevan.BrainStem.USBClass* entity, byte channel) => Hardware.Send(entity, channel);
    public static aErr USBClass_setSuperSpeedDataEnable(Jalrevan.BrainStem.USBClass* entity, byte channel) => Hardware.Send(entity, channel);
    public static aErr USBClass_setSuperSpeedDataDisable(Jalrevan.BrainStem.USBClass* entity, byte channel) => Hardware.Send(entity, channel);
    public static aErr USBClass_setPowerEnable(Jalrevan.BrainStem.USBClass* entity, byte channel) => Hardware.Send(entity, channel);
    public static aErr USBClass_setPowerDisable(Jalrevan.BrainStem.USBClass* entity, byte channel) => Hardware.Send(entity, channel);
    public static aErr USBClass_setHubMode(Jalrevan.BrainStem.USBClass* entity, uint mode) => Hardware.Send(entity, mode);
    public static aErr USBClass_clearPortErrorStatus(Jalrevan.BrainStem.USBClass* entity, byte channel) => Hardware.Send(entity, channel);
    public static aErr USBClass_setUpstreamMode(Jalrevan.BrainStem.USBClass* entity, byte mode) => Hardware.Send(entity, mode);
    public static aErr USBClass_setEnumerationDelay(Jalrevan.BrainStem.USBClass* entity, uint ms_delay) => Hardware.Send(entity, ms_delay);
    public static aErr USBClass_setPortCurrentLimit(Jalrevan.BrainStem.USBClass* entity, byte channel, uint microamps) => Hardware.Send(entity, channel, microamps);
    public static aErr USBClass_setPortMode(Jalrevan.BrainStem.USBClass* entity, byte channel, uint mode) => Hardware.Send(entity, channel, mode);
    public static aErr USBClass_setUpstreamBoostMode(Jalrevan.BrainStem.USBClass* entity, byte setting) => Hardware.Send(entity, setting);
    public static aErr USBClass_setDownstreamBoostMode(Jalrevan.BrainStem.USBClass* entity, byte setting) => Hardware.Send(entity, setting);
    public static aErr USBClass_setConnectMode(Jalrevan.BrainStem.USBClass* entity, byte channel, byte mode) => Hardware.Send(entity, channel, mode);
    public static aErr USBClass_setCC1Enable(Jalrevan.BrainStem.USBClass* entity, byte channel, byte enable) => Hardware.Send(entity, channel, enable);
    public static aErr USBClass_setCC2Enable(Jalrevan.BrainStem.USBClass* entity, byte channel, byte enable) => Hardware.Send(entity, channel, enable);
    public static aErr USBClass_setSBUEnable(Jalrevan.BrainStem.USBClass* entity, byte channel, byte enable) => Hardware.Send(entity, channel, enable);
    public static aErr USBClass_setCableFlip(Jalrevan.BrainStem.USBClass* entity, byte channel, byte enable) => Hardware.Send(entity, channel, enable);
    public static aErr USBClass_setAltModeConfig(Jalrevan.BrainStem.USBClass* entity, byte channel, uint configuration) => Hardware.Send(entity, channel, configuration);
}
