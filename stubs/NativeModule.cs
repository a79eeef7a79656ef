// Stand-in for the native library's functions that the RC servo, rail, relay, signal, store,
// system, temperature and timer wrappers call, under the names they call. The one init binds any
// of these entities to its module and index; each setter hands its own name and arguments to
// that module (Hardware.cs).
using Jalrevan.BrainStem;

internal static unsafe class NativeModule
{
    public static void pModule_BrainStem_init<T>(T* entity, Jalrevan.BrainStem.Module* module, byte index) where T : unmanaged => Hardware.Bind(entity, module, index);

    public static aErr pModule_rcservo_setEnable(Jalrevan.BrainStem.RCServoClass* entity, byte enable) => Hardware.Send(entity, enable);
    public static aErr pModule_rcservo_setPosition(Jalrevan.BrainStem.RCServoClass* entity, byte position) => Hardware.Send(entity, position);
    public static aErr pModule_rcservo_setReverse(Jalrevan.BrainStem.RCServoClass* entity, byte reverse) => Hardware.Send(entity, reverse);

    public static aErr pModule_ioCurrent_setCurrent(Jalrevan.BrainStem.RailClass* entity, int microamps) => Hardware.Send(entity, microamps);
    public static aErr pModule_ioCurrent_setCurrentLimit(Jalrevan.BrainStem.RailClass* entity, int microamps) => Hardware.Send(entity, microamps);
    public static aErr pModule_ioCurrent_setEnable(Jalrevan.BrainStem.RailClass* entity, byte enable) => Hardware.Send(entity, enable);
    public static aErr pModule_rail_setVoltage(Jalrevan.BrainStem.RailClass* entity, int microvolts) => Hardware.Send(entity, microvolts);
    public static aErr pModule_rail_setVoltageMinLimit(Jalrevan.BrainStem.RailClass* entity, int microvolts) => Hardware.Send(entity, microvolts);
    public static aErr pModule_rail_setVoltageMaxLimit(Jalrevan.BrainStem.RailClass* entity, int microvolts) => Hardware.Send(entity, microvolts);
    public static aErr pModule_rail_setPower(Jalrevan.BrainStem.RailClass* entity, int microwatts) => Hardware.Send(entity, microwatts);
    public static aErr pModule_rail_setPowerLimit(Jalrevan.BrainStem.RailClass* entity, int microwatts) => Hardware.Send(entity, microwatts);
    public static aErr pModule_rail_setResistance(Jalrevan.BrainStem.RailClass* entity, int microohms) => Hardware.Send(entity, microohms);
    public static aErr pModule_rail_setKelvinSensingEnable(Jalrevan.BrainStem.RailClass* entity, byte enable) => Hardware.Send(entity, enable);
    public static aErr pModule_rail_setOperationalMode(Jalrevan.BrainStem.RailClass* entity, byte mode) => Hardware.Send(entity, mode);
    public static aErr pModule_rail_clearFaults(Jalrevan.BrainStem.RailClass* entity) => Hardware.Send(entity);

    public static aErr pModule_relay_setEnable(Jalrevan.BrainStem.RelayClass* entity, byte enable) => Hardware.Send(entity, enable);

    public static aErr pModule_signal_setEnable(Jalrevan.BrainStem.SignalClass* entity, byte enable) => Hardware.Send(entity, enable);
    public static aErr pModule_signal_setInvert(Jalrevan.BrainStem.SignalClass* entity, byte invert) => Hardware.Send(entity, invert);
    public static aErr pModule_signal_setT3Time(Jalrevan.BrainStem.SignalClass* entity, uint t3_nsec) => Hardware.Send(entity, t3_nsec);
    public static aErr pModule_signal_setT2Time(Jalrevan.BrainStem.SignalClass* entity, uint t2_nsec) => Hardware.Send(entity, t2_nsec);

    public static aErr pModule_store_slotEnable(Jalrevan.BrainStem.StoreClass* entity, byte slot) => Hardware.Send(entity, slot);
    public static aErr pModule_store_slotDisable(Jalrevan.BrainStem.StoreClass* entity, byte slot) => Hardware.Send(entity, slot);
    public static aErr pModule_store_setSlotLocked(Jalrevan.BrainStem.StoreClass* entity, byte slot, byte @lock) => Hardware.Send(entity, slot, @lock);

    public static aErr pModule_system_setRouter(Jalrevan.BrainStem.SystemClass* entity, byte address) => Hardware.Send(entity, address);
    public static aErr pModule_system_setHBInterval(Jalrevan.BrainStem.SystemClass* entity, byte interval) => Hardware.Send(entity, interval);
    public static aErr pModule_system_setLED(Jalrevan.BrainStem.SystemClass* entity, byte ledOn) => Hardware.Send(entity, ledOn);
    public static aErr pModule_system_setLEDMaxBrightness(Jalrevan.BrainStem.SystemClass* entity, byte brightness) => Hardware.Send(entity, brightness);
    public static aErr pModule_system_setBootSlot(Jalrevan.BrainStem.SystemClass* entity, byte slot) => Hardware.Send(entity, slot);
    public static aErr pModule_system_save(Jalrevan.BrainStem.SystemClass* entity) => Hardware.Send(entity);
    public static aErr pModule_system_reset(Jalrevan.BrainStem.SystemClass* entity) => Hardware.Send(entity);
    public static aErr pModule_system_logEvents(Jalrevan.BrainStem.SystemClass* entity) => Hardware.Send(entity);
    public static aErr pModule_system_setModuleSoftwareOffset(Jalrevan.BrainStem.SystemClass* entity, byte address) => Hardware.Send(entity, address);
    public static aErr pModule_system_routeToMe(Jalrevan.BrainStem.SystemClass* entity, byte enable) => Hardware.Send(entity, enable);
    public static aErr pModule_system_setPowerLimitMax(Jalrevan.BrainStem.SystemClass* entity, uint power) => Hardware.Send(entity, power);
    public static aErr pModule_system_setInputPowerBehavior(Jalrevan.BrainStem.SystemClass* entity, byte behavior) => Hardware.Send(entity, behavior);
    public static aErr pModule_system_resetDeviceToFactoryDefaults(Jalrevan.BrainStem.SystemClass* entity) => Hardware.Send(entity);
    public static aErr pModule_system_setLinkInterface(Jalrevan.BrainStem.SystemClass* entity, byte linkInterface) => Hardware.Send(entity, linkInterface);

    public static aErr pModule_timer_setExpiration(Jalrevan.BrainStem.TimerClass* entity, uint usecDuration) => Hardware.Send(entity, usecDuration);
    public static aErr pModule_timer_setMode(Jalrevan.BrainStem.TimerClass* entity, byte mode) => Hardware.Send(entity, mode);
}
