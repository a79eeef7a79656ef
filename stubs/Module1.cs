// Stand-in for the native library's functions that the analog, app, clock, digital, equalizer,
// ethernet, HDBaseT, I2C, mux, PoE, pointer and USB system wrappers call, under the names they
// call, and for its module connection and downstream device list. Each init binds the entity to
// its module and index; each setter hands its own name and arguments to that module (Hardware.cs).
using Jalrevan.BrainStem;
using Jalrevan.BrainStem2CLI;

internal static unsafe class Module1
{
    /// <summary>
    /// Unlike the native connect, which opens the described link, this stub opens nothing. It
    /// checks only the spec's type and serial_num. INVALID gives aErrParam, and a serial that
    /// Hardware.Attach never saw gives aErrNotFound. Otherwise it records the serial under the
    /// module's handle.
    /// </summary>
    public static aErr connectFromSpec(Jalrevan.BrainStem.Module* module, m_linkSpec* spec) => Hardware.Connect(module, spec);

    /// <summary>
    /// This stub enumerates no hardware. It returns the first max devices given to Hardware.Plug,
    /// whatever hub they name and whether or not any module is connected. Zero devices still gives
    /// aErrNone. The array comes from NativeHeap.New, so it must go back through freeArrayMemory.
    /// </summary>
    public static aErr getDownstreamDevices(global::DeviceNode** list, uint max, uint* count) => Hardware.ListDownstream(list, max, count);

    public static void freeArrayMemory(global::DeviceNode* list) => NativeHeap.Delete(list);

    public static void analogInit(Jalrevan.BrainStem.AnalogClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
    /// <summary>
    /// Like every setter in this stub, this one sends nothing to a device, unlike the native call.
    /// It records its own name and arguments with the bound module. It returns aErrConnection when
    /// that module is not connected, and aErrNone for any value otherwise.
    /// </summary>
    public static aErr analogSetValue(Jalrevan.BrainStem.AnalogClass* entity, ushort value) => Hardware.Send(entity, value);
    public static aErr analogSetVoltage(Jalrevan.BrainStem.AnalogClass* entity, int microvolts) => Hardware.Send(entity, microvolts);
    public static aErr analogSetRange(Jalrevan.BrainStem.AnalogClass* entity, byte range) => Hardware.Send(entity, range);
    public static aErr analogSetEnable(Jalrevan.BrainStem.AnalogClass* entity, byte enable) => Hardware.Send(entity, enable);
    public static aErr analogSetConfiguration(Jalrevan.BrainStem.AnalogClass* entity, byte configuration) => Hardware.Send(entity, configuration);
    public static aErr analogSetBulkCaptureSampleRate(Jalrevan.BrainStem.AnalogClass* entity, uint value) => Hardware.Send(entity, value);
    public static aErr analogSetBulkCaptureNumberOfSamples(Jalrevan.BrainStem.AnalogClass* entity, uint value) => Hardware.Send(entity, value);
    public static aErr analogInitiateBulkCapture(Jalrevan.BrainStem.AnalogClass* entity) => Hardware.Send(entity);

    public static void appInit(Jalrevan.BrainStem.AppClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
    public static aErr appExecute(Jalrevan.BrainStem.AppClass* entity, uint appParam) => Hardware.Send(entity, appParam);

    public static void clockInit(Jalrevan.BrainStem.ClockClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
    public static aErr clockSetYear(Jalrevan.BrainStem.ClockClass* entity, ushort year) => Hardware.Send(entity, year);
    public static aErr clockSetMonth(Jalrevan.BrainStem.ClockClass* entity, byte month) => Hardware.Send(entity, month);
    public static aErr clockSetDay(Jalrevan.BrainStem.ClockClass* entity, byte day) => Hardware.Send(entity, day);
    public static aErr clockSetHour(Jalrevan.BrainStem.ClockClass* entity, byte hour) => Hardware.Send(entity, hour);
    public static aErr clockSetMinute(Jalrevan.BrainStem.ClockClass* entity, byte minute) => Hardware.Send(entity, minute);
    public static aErr clockSetSecond(Jalrevan.BrainStem.ClockClass* entity, byte second) => Hardware.Send(entity, second);

    public static void equalizerInit(Jalrevan.BrainStem.EqualizerClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
    public static aErr equalizerSetReceiverConfig(Jalrevan.BrainStem.EqualizerClass* entity, byte channel, byte config) => Hardware.Send(entity, channel, config);
    public static aErr equalizerSetTransmitterConfig(Jalrevan.BrainStem.EqualizerClass* entity, byte config) => Hardware.Send(entity, config);

    public static void ethernetInit(Jalrevan.BrainStem.EthernetClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
    public static aErr ethernetSetEnabled(Jalrevan.BrainStem.EthernetClass* entity, byte enabled) => Hardware.Send(entity, enabled);
    public static aErr ethernetSetNetworkConfiguration(Jalrevan.BrainStem.EthernetClass* entity, byte addressStyle) => Hardware.Send(entity, addressStyle);
    public static aErr ethernetSetInterfacePort(Jalrevan.BrainStem.EthernetClass* entity, byte service, ushort port) => Hardware.Send(entity, service, port);

    public static void hDBaseTInit(Jalrevan.BrainStem.HDBaseTClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
    public static aErr hDBaseTSetLinkRole(Jalrevan.BrainStem.HDBaseTClass* entity, byte role) => Hardware.Send(entity, role);

    public static void i2cInit(Jalrevan.BrainStem.I2CClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
    public static aErr i2cSetPullup(Jalrevan.BrainStem.I2CClass* entity, byte enable) => Hardware.Send(entity, enable);
    public static aErr i2cSetSpeed(Jalrevan.BrainStem.I2CClass* entity, byte speed) => Hardware.Send(entity, speed);

    public static void digitalInit(Jalrevan.BrainStem.DigitalClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
    public static aErr digitalSetConfiguration(Jalrevan.BrainStem.DigitalClass* entity, byte configuration) => Hardware.Send(entity, configuration);
    public static aErr digitalSetState(Jalrevan.BrainStem.DigitalClass* entity, byte state) => Hardware.Send(entity, state);
    public static aErr digitalSetStateAll(Jalrevan.BrainStem.DigitalClass* entity, uint state) => Hardware.Send(entity, state);
    public static aErr digitalSetValue(Jalrevan.BrainStem.DigitalClass* entity, byte value) => Hardware.Send(entity, value);
    public static aErr digitalSetLinkChannel(Jalrevan.BrainStem.DigitalClass* entity, byte linkChannel) => Hardware.Send(entity, linkChannel);

    public static void bwn(Jalrevan.BrainStem.USBSystemClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
    public static aErr bwp(Jalrevan.BrainStem.USBSystemClass* entity, byte port) => Hardware.Send(entity, port);
    public static aErr bwr(Jalrevan.BrainStem.USBSystemClass* entity, uint msDelay) => Hardware.Send(entity, msDelay);
    public static aErr bwu(Jalrevan.BrainStem.USBSystemClass* entity, uint enabledList) => Hardware.Send(entity, enabledList);
    public static aErr bwz(Jalrevan.BrainStem.USBSystemClass* entity, byte behavior) => Hardware.Send(entity, behavior);
    public static aErr bxd(Jalrevan.BrainStem.USBSystemClass* entity, byte behavior) => Hardware.Send(entity, behavior);
    public static aErr bxh(Jalrevan.BrainStem.USBSystemClass* entity, byte mode) => Hardware.Send(entity, mode);
    public static aErr bxj(Jalrevan.BrainStem.USBSystemClass* entity, byte port) => Hardware.Send(entity, port);
    public static aErr bxl(Jalrevan.BrainStem.USBSystemClass* entity, byte port) => Hardware.Send(entity, port);
    public static aErr bxn(Jalrevan.BrainStem.USBSystemClass* entity, uint overrides) => Hardware.Send(entity, overrides);
    public static aErr bxo(Jalrevan.BrainStem.USBSystemClass* entity, uint datarate) => Hardware.Send(entity, datarate);
    public static aErr bxq(Jalrevan.BrainStem.USBSystemClass* entity, uint datarate) => Hardware.Send(entity, datarate);

    public static void muxInit(Jalrevan.BrainStem.MuxClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
    public static aErr muxSetEnable(Jalrevan.BrainStem.MuxClass* entity, byte enable) => Hardware.Send(entity, enable);
    public static aErr muxSetChannel(Jalrevan.BrainStem.MuxClass* entity, byte channel) => Hardware.Send(entity, channel);
    public static aErr muxSetConfiguration(Jalrevan.BrainStem.MuxClass* entity, int config) => Hardware.Send(entity, config);
    public static aErr muxSetSplitMode(Jalrevan.BrainStem.MuxClass* entity, int splitMode) => Hardware.Send(entity, splitMode);
    public static aErr muxSetDataDirection(Jalrevan.BrainStem.MuxClass* entity, byte direction) => Hardware.Send(entity, direction);

    public static void poeInit(Jalrevan.BrainStem.PoEClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
    public static aErr poeSetPairEnabled(Jalrevan.BrainStem.PoEClass* entity, byte pair, byte enable) => Hardware.Send(entity, pair, enable);
    public static aErr poeSetPowerMode(Jalrevan.BrainStem.PoEClass* entity, byte value) => Hardware.Send(entity, value);
    public static aErr poeSetPairSourcingClass(Jalrevan.BrainStem.PoEClass* entity, byte pair, byte value) => Hardware.Send(entity, pair, value);
    public static aErr poeSetPairAccumulatedPower(Jalrevan.BrainStem.PoEClass* entity, byte pair, int power) => Hardware.Send(entity, pair, power);
    public static aErr poeSetTotalAccumulatedPower(Jalrevan.BrainStem.PoEClass* entity, int power) => Hardware.Send(entity, power);

    public static void pointerInit(Jalrevan.BrainStem.PointerClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
    public static aErr pointerSetOffset(Jalrevan.BrainStem.PointerClass* entity, ushort offset) => Hardware.Send(entity, offset);
    public static aErr pointerSetMode(Jalrevan.BrainStem.PointerClass* entity, byte mode) => Hardware.Send(entity, mode);
    public static aErr pointerSetTransferStore(Jalrevan.BrainStem.PointerClass* entity, byte handle) => Hardware.Send(entity, handle);
    public static aErr pointerInitiateTransferToStore(Jalrevan.BrainStem.PointerClass* entity, byte transferLength) => Hardware.Send(entity, transferLength);
    public static aErr pointerInitiateTransferFromStore(Jalrevan.BrainStem.PointerClass* entity, byte transferLength) => Hardware.Send(entity, transferLength);
    public static aErr pointerSetChar(Jalrevan.BrainStem.PointerClass* entity, byte value) => Hardware.Send(entity, value);
    public static aErr pointerSetShort(Jalrevan.BrainStem.PointerClass* entity, ushort value) => Hardware.Send(entity, value);
    public static aErr pointerSetInt(Jalrevan.BrainStem.PointerClass* entity, uint value) => Hardware.Send(entity, value);
}
