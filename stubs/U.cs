// Stand-in for the native library's port and power-delivery functions, under the names the
// PortClass and PowerDeliveryClass wrappers call; these answer with the wrapper's own aErr. Each
// init binds the entity to its module and index; each setter hands its own name and arguments to
// that module (Hardware.cs).
namespace U
{
    using Jalrevan.BrainStem;
    using aErr = Jalrevan.BrainStem2CLI.aErr;

    internal static unsafe class Port
    {
        public static void init(Jalrevan.BrainStem.PortClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
        public static aErr setPowerMode(Jalrevan.BrainStem.PortClass* entity, byte powerMode) => (aErr)Hardware.Send(entity, powerMode);
        public static aErr setEnabled(Jalrevan.BrainStem.PortClass* entity, byte enable) => (aErr)Hardware.Send(entity, enable);
        public static aErr setDataEnabled(Jalrevan.BrainStem.PortClass* entity, byte enable) => (aErr)Hardware.Send(entity, enable);
        public static aErr setDataHSEnabled(Jalrevan.BrainStem.PortClass* entity, byte enable) => (aErr)Hardware.Send(entity, enable);
        public static aErr setDataHS1Enabled(Jalrevan.BrainStem.PortClass* entity, byte enable) => (aErr)Hardware.Send(entity, enable);
        public static aErr setDataHS2Enabled(Jalrevan.BrainStem.PortClass* entity, byte enable) => (aErr)Hardware.Send(entity, enable);
        public static aErr setDataSSEnabled(Jalrevan.BrainStem.PortClass* entity, byte enable) => (aErr)Hardware.Send(entity, enable);
        public static aErr setDataSS1Enabled(Jalrevan.BrainStem.PortClass* entity, byte enable) => (aErr)Hardware.Send(entity, enable);
        public static aErr setDataSS2Enabled(Jalrevan.BrainStem.PortClass* entity, byte enable) => (aErr)Hardware.Send(entity, enable);
        public static aErr setPowerEnabled(Jalrevan.BrainStem.PortClass* entity, byte enable) => (aErr)Hardware.Send(entity, enable);
        public static aErr setVconnEnabled(Jalrevan.BrainStem.PortClass* entity, byte enable) => (aErr)Hardware.Send(entity, enable);
        public static aErr setVconn1Enabled(Jalrevan.BrainStem.PortClass* entity, byte enable) => (aErr)Hardware.Send(entity, enable);
        public static aErr setVconn2Enabled(Jalrevan.BrainStem.PortClass* entity, byte enable) => (aErr)Hardware.Send(entity, enable);
        public static aErr setCCEnabled(Jalrevan.BrainStem.PortClass* entity, byte enable) => (aErr)Hardware.Send(entity, enable);
        public static aErr setCC1Enabled(Jalrevan.BrainStem.PortClass* entity, byte enable) => (aErr)Hardware.Send(entity, enable);
        public static aErr setCC2Enabled(Jalrevan.BrainStem.PortClass* entity, byte enable) => (aErr)Hardware.Send(entity, enable);
        public static aErr setVoltageSetpoint(Jalrevan.BrainStem.PortClass* entity, uint value) => (aErr)Hardware.Send(entity, value);
        public static aErr setMode(Jalrevan.BrainStem.PortClass* entity, uint mode) => (aErr)Hardware.Send(entity, mode);
        public static aErr setCurrentLimit(Jalrevan.BrainStem.PortClass* entity, uint limit) => (aErr)Hardware.Send(entity, limit);
        public static aErr setCurrentLimitMode(Jalrevan.BrainStem.PortClass* entity, byte mode) => (aErr)Hardware.Send(entity, mode);
        public static aErr setPowerLimit(Jalrevan.BrainStem.PortClass* entity, uint limit) => (aErr)Hardware.Send(entity, limit);
        public static aErr setPowerLimitMode(Jalrevan.BrainStem.PortClass* entity, byte mode) => (aErr)Hardware.Send(entity, mode);
        public static aErr setCCCurrentLimit(Jalrevan.BrainStem.PortClass* entity, byte value) => (aErr)Hardware.Send(entity, value);
        public static aErr setDataHSRoutingBehavior(Jalrevan.BrainStem.PortClass* entity, byte mode) => (aErr)Hardware.Send(entity, mode);
        public static aErr setDataSSRoutingBehavior(Jalrevan.BrainStem.PortClass* entity, byte mode) => (aErr)Hardware.Send(entity, mode);
        public static aErr setDataSBURoutingBehavior(Jalrevan.BrainStem.PortClass* entity, byte mode) => (aErr)Hardware.Send(entity, mode);
        public static aErr setVbusAccumulatedPower(Jalrevan.BrainStem.PortClass* entity, int milliwatthours) => (aErr)Hardware.Send(entity, milliwatthours);
        public static aErr resetVbusAccumulatedPower(Jalrevan.BrainStem.PortClass* entity) => (aErr)Hardware.Send(entity);
        public static aErr setVconnAccumulatedPower(Jalrevan.BrainStem.PortClass* entity, int milliwatthours) => (aErr)Hardware.Send(entity, milliwatthours);
        public static aErr resetVconnAccumulatedPower(Jalrevan.BrainStem.PortClass* entity) => (aErr)Hardware.Send(entity);
        public static aErr setHSBoost(Jalrevan.BrainStem.PortClass* entity, byte boost) => (aErr)Hardware.Send(entity, boost);
        public static aErr setCC1AccumulatedPower(Jalrevan.BrainStem.PortClass* entity, int milliwatthours) => (aErr)Hardware.Send(entity, milliwatthours);
        public static aErr setCC2AccumulatedPower(Jalrevan.BrainStem.PortClass* entity, int milliwatthours) => (aErr)Hardware.Send(entity, milliwatthours);
        public static aErr setHSDataProtocol(Jalrevan.BrainStem.PortClass* entity, byte protocol) => (aErr)Hardware.Send(entity, protocol);
        public static aErr setSSDataProtocol(Jalrevan.BrainStem.PortClass* entity, byte protocol) => (aErr)Hardware.Send(entity, protocol);
        public static aErr setSBUDataProtocol(Jalrevan.BrainStem.PortClass* entity, byte protocol) => (aErr)Hardware.Send(entity, protocol);
    }

    internal static unsafe class PowerDelivery
    {
        public static void init(Jalrevan.BrainStem.PowerDeliveryClass* entity, Jalrevan.BrainStem.Module* module, byte index) => Hardware.Bind(entity, module, index);
        public static aErr setPowerDataObject(Jalrevan.BrainStem.PowerDeliveryClass* entity, byte powerRole, byte ruleIndex, uint pdo) => (aErr)Hardware.Send(entity, powerRole, ruleIndex, pdo);
        public static aErr resetPowerDataObjectToDefault(Jalrevan.BrainStem.PowerDeliveryClass* entity, byte powerRole, byte ruleIndex) => (aErr)Hardware.Send(entity, powerRole, ruleIndex);
        public static aErr setPowerDataObjectEnabled(Jalrevan.BrainStem.PowerDeliveryClass* entity, byte powerRole, byte ruleIndex, byte enabled) => (aErr)Hardware.Send(entity, powerRole, ruleIndex, enabled);
        public static aErr setRequestDataObject(Jalrevan.BrainStem.PowerDeliveryClass* entity, uint rdo) => (aErr)Hardware.Send(entity, rdo);
        public static aErr setPowerRole(Jalrevan.BrainStem.PowerDeliveryClass* entity, byte powerRole) => (aErr)Hardware.Send(entity, powerRole);
        public static aErr setPowerRolePreferred(Jalrevan.BrainStem.PowerDeliveryClass* entity, byte powerRole) => (aErr)Hardware.Send(entity, powerRole);
        public static aErr request(Jalrevan.BrainStem.PowerDeliveryClass* entity, byte request) => (aErr)Hardware.Send(entity, request);
        public static aErr setOverride(Jalrevan.BrainStem.PowerDeliveryClass* entity, uint overrides) => (aErr)Hardware.Send(entity, overrides);
        public static aErr setProtocolRevisionMax(Jalrevan.BrainStem.PowerDeliveryClass* entity, byte maxProtocolRevision) => (aErr)Hardware.Send(entity, maxProtocolRevision);
        public static aErr setFlagMode(Jalrevan.BrainStem.PowerDeliveryClass* entity, byte flag, byte mode) => (aErr)Hardware.Send(entity, flag, mode);
        public static aErr setPeakCurrentConfiguration(Jalrevan.BrainStem.PowerDeliveryClass* entity, byte configuration) => (aErr)Hardware.Send(entity, configuration);
        public static aErr setFastRoleSwapCurrent(Jalrevan.BrainStem.PowerDeliveryClass* entity, byte swapCurrent) => (aErr)Hardware.Send(entity, swapCurrent);
    }
}
