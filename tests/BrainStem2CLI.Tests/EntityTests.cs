/*
 * Drives every setter of each entity wrapper once on a freshly connected device. It then checks
 * that the module saw exactly those calls, in order, with the wrapper's index, the native name and
 * each argument. Where a device holds an array of a wrapper, each Fact picks an index other than
 * 0, so a lost index shows up. Single wrappers carry index 0. The Theory at the end makes each
 * entity type standalone and binds it with init instead.
 */
using System;
using Jalrevan.BrainStem;
using Jalrevan.BrainStem2CLI;
using Xunit;

namespace BrainStem2CLI.Tests
{
    /// <summary>
    /// Each entity class's setters, called once each on a connected device's wrapper, reach the
    /// module with that wrapper's index, the native function's name and the arguments in order.
    /// </summary>
    public class EntityTests
    {
        [Fact]
        public void Analog()
        {
            using var stem = new USBStem();
            uint serial = Bench.Connect(stem.module);
            var e = stem.analog[3];
            // All calls are made first, left to right, as arguments; AllNone then asserts each
            // result is aErrNone. setVoltage(-2500) checks that a negative value passes through
            // unchanged.
            Bench.AllNone(e.setValue(100), e.setVoltage(-2500), e.setRange(3), e.setEnable(1), e.setConfiguration(2),
                e.setBulkCaptureSampleRate(8000), e.setBulkCaptureNumberOfSamples(64), e.initiateBulkCapture());
            // Expect prefixes each string with 3, the index of analog[3]; initiateBulkCapture
            // takes no argument, so its text ends in empty parentheses.
            Bench.Expect(serial, 3, "analogSetValue(100)", "analogSetVoltage(-2500)", "analogSetRange(3)", "analogSetEnable(1)",
                "analogSetConfiguration(2)", "analogSetBulkCaptureSampleRate(8000)", "analogSetBulkCaptureNumberOfSamples(64)",
                "analogInitiateBulkCapture()");
        }

        [Fact]
        public void App()
        {
            using var stem = new USBStem();
            uint serial = Bench.Connect(stem.module);
            // A single call; Expect also proves that no other command reached the module.
            Bench.AllNone(stem.app[2].execute(77));
            Bench.Expect(serial, 2, "appExecute(77)");
        }

        [Fact]
        public void Clock()
        {
            using var stem = new USBStem();
            uint serial = Bench.Connect(stem.module);
            var e = stem.clock;
            Bench.AllNone(e.setYear(2026), e.setMonth(12), e.setDay(14), e.setHour(9), e.setMinute(45), e.setSecond(30));
            // clock is a single wrapper, so its calls carry index 0.
            Bench.Expect(serial, 0, "clockSetYear(2026)", "clockSetMonth(12)", "clockSetDay(14)", "clockSetHour(9)",
                "clockSetMinute(45)", "clockSetSecond(30)");
        }

        [Fact]
        public void Digital()
        {
            using var stem = new USBStem();
            uint serial = Bench.Connect(stem.module);
            var e = stem.digital[14];
            // setStateAll(0xF0) is expected as 240, because the expected text gives arguments in
            // decimal.
            Bench.AllNone(e.setConfiguration(2), e.setState(1), e.setStateAll(0xF0), e.setValue(5), e.setLinkChannel(3));
            Bench.Expect(serial, 14, "digitalSetConfiguration(2)", "digitalSetState(1)", "digitalSetStateAll(240)",
                "digitalSetValue(5)", "digitalSetLinkChannel(3)");
        }

        [Fact]
        public void Equalizer()
        {
            using var sw = new USBCSwitch();
            uint serial = Bench.Connect(sw.module);
            var e = sw.equalizer[1];
            // Both arguments of setReceiverConfig must arrive in order, as 2 then 7.
            Bench.AllNone(e.setReceiverConfig(2, 7), e.setTransmitterConfig(4));
            Bench.Expect(serial, 1, "equalizerSetReceiverConfig(2, 7)", "equalizerSetTransmitterConfig(4)");
        }

        [Fact]
        public void Ethernet()
        {
            using var ext = new USBExt3c();
            uint serial = Bench.Connect(ext.module);
            var e = ext.ethernet;
            // setInterfacePort(3, 8080) checks a two-argument call whose second value does not fit
            // in a byte.
            Bench.AllNone(e.setEnabled(1), e.setNetworkConfiguration(2), e.setInterfacePort(3, 8080));
            Bench.Expect(serial, 0, "ethernetSetEnabled(1)", "ethernetSetNetworkConfiguration(2)", "ethernetSetInterfacePort(3, 8080)");
        }

        [Fact]
        public void HDBaseT()
        {
            using var ext = new USBExt3c();
            uint serial = Bench.Connect(ext.module);
            // hdbt[1] is the second HDBaseT wrapper, so its call carries index 1.
            Bench.AllNone(ext.hdbt[1].setLinkRole(2));
            Bench.Expect(serial, 1, "hDBaseTSetLinkRole(2)");
        }

        [Fact]
        public void I2C()
        {
            using var stem = new USBStem();
            uint serial = Bench.Connect(stem.module);
            var e = stem.i2c[1];
            Bench.AllNone(e.setPullup(1), e.setSpeed(3));
            Bench.Expect(serial, 1, "i2cSetPullup(1)", "i2cSetSpeed(3)");
        }

        [Fact]
        public void Mux()
        {
            using var sw = new USBCSwitch();
            uint serial = Bench.Connect(sw.module);
            var e = sw.mux;
            // setConfiguration(-3) checks a negative value; setSplitMode(0x40) is expected in
            // decimal as 64.
            Bench.AllNone(e.setEnable(1), e.setChannel(2), e.setConfiguration(-3), e.setSplitMode(0x40), e.setDataDirection(1));
            Bench.Expect(serial, 0, "muxSetEnable(1)", "muxSetChannel(2)", "muxSetConfiguration(-3)", "muxSetSplitMode(64)",
                "muxSetDataDirection(1)");
        }

        [Fact]
        public void PoE()
        {
            using var ext = new USBExt3c();
            uint serial = Bench.Connect(ext.module);
            var e = ext.poe;
            // The pair setters take the pair first; setPairAccumulatedPower(3, -500) checks a
            // negative second argument.
            Bench.AllNone(e.setPairEnabled(2, 1), e.setPowerMode(3), e.setPairSourcingClass(1, 4), e.setPairAccumulatedPower(3, -500),
                e.setTotalAccumulatedPower(1500));
            Bench.Expect(serial, 0, "poeSetPairEnabled(2, 1)", "poeSetPowerMode(3)", "poeSetPairSourcingClass(1, 4)",
                "poeSetPairAccumulatedPower(3, -500)", "poeSetTotalAccumulatedPower(1500)");
        }

        [Fact]
        public void Pointer()
        {
            using var stem = new USBStem();
            uint serial = Bench.Connect(stem.module);
            var e = stem.pointer[3];
            // The offset, transfer and char, short and int setters each get a distinct value, so a
            // setter routed to the wrong native function would not match.
            Bench.AllNone(e.setOffset(512), e.setMode(1), e.setTransferStore(2), e.initiateTransferToStore(16),
                e.initiateTransferFromStore(8), e.setChar(65), e.setShort(4660), e.setInt(305419896));
            Bench.Expect(serial, 3, "pointerSetOffset(512)", "pointerSetMode(1)", "pointerSetTransferStore(2)",
                "pointerInitiateTransferToStore(16)", "pointerInitiateTransferFromStore(8)", "pointerSetChar(65)",
                "pointerSetShort(4660)", "pointerSetInt(305419896)");
        }

        [Fact]
        public void Port()
        {
            using var hub = new USBHub3p();
            uint serial = Bench.Connect(hub.module);
            var e = hub.hub.port[5];
            // Each byte setter gets a distinct value from 1 to 29 in call order, so a swapped
            // mapping between wrapper and native function shows up in the list. Wide values such
            // as 5000000 and 60000000 and the negative accumulated powers check that values pass
            // through unchanged.
            Bench.AllNone(e.setPowerMode(1), e.setEnabled(2), e.setDataEnabled(3), e.setDataHSEnabled(4), e.setDataHS1Enabled(5),
                e.setDataHS2Enabled(6), e.setDataSSEnabled(7), e.setDataSS1Enabled(8), e.setDataSS2Enabled(9), e.setPowerEnabled(10),
                e.setVconnEnabled(11), e.setVconn1Enabled(12), e.setVconn2Enabled(13), e.setCCEnabled(14), e.setCC1Enabled(15),
                e.setCC2Enabled(16), e.setVoltageSetpoint(5000000), e.setMode(17), e.setCurrentLimit(3000000),
                e.setCurrentLimitMode(18), e.setPowerLimit(60000000), e.setPowerLimitMode(19), e.setCCCurrentLimit(20),
                e.setDataHSRoutingBehavior(21), e.setDataSSRoutingBehavior(22), e.setDataSBURoutingBehavior(23),
                e.setVbusAccumulatedPower(-1500), e.resetVbusAccumulatedPower(), e.setVconnAccumulatedPower(250),
                e.resetVconnAccumulatedPower(), e.setHSBoost(24), e.setCC1AccumulatedPower(-25), e.setCC2AccumulatedPower(26),
                e.setHSDataProtocol(27), e.setSSDataProtocol(28), e.setSBUDataProtocol(29));
            // The port native names carry no module prefix, unlike the rail or system ones; index
            // 5 comes from port[5] under hub.hub.
            Bench.Expect(serial, 5, "setPowerMode(1)", "setEnabled(2)", "setDataEnabled(3)", "setDataHSEnabled(4)",
                "setDataHS1Enabled(5)", "setDataHS2Enabled(6)", "setDataSSEnabled(7)", "setDataSS1Enabled(8)",
                "setDataSS2Enabled(9)", "setPowerEnabled(10)", "setVconnEnabled(11)", "setVconn1Enabled(12)",
                "setVconn2Enabled(13)", "setCCEnabled(14)", "setCC1Enabled(15)", "setCC2Enabled(16)",
                "setVoltageSetpoint(5000000)", "setMode(17)", "setCurrentLimit(3000000)", "setCurrentLimitMode(18)",
                "setPowerLimit(60000000)", "setPowerLimitMode(19)", "setCCCurrentLimit(20)", "setDataHSRoutingBehavior(21)",
                "setDataSSRoutingBehavior(22)", "setDataSBURoutingBehavior(23)", "setVbusAccumulatedPower(-1500)",
                "resetVbusAccumulatedPower()", "setVconnAccumulatedPower(250)", "resetVconnAccumulatedPower()", "setHSBoost(24)",
                "setCC1AccumulatedPower(-25)", "setCC2AccumulatedPower(26)", "setHSDataProtocol(27)", "setSSDataProtocol(28)",
                "setSBUDataProtocol(29)");
        }

        [Fact]
        public void PowerDelivery()
        {
            using var hub = new USBHub3c();
            uint serial = Bench.Connect(hub.module);
            var e = hub.pd[6];
            // 0x12345 and 0xABC are expected in decimal as 74565 and 2748; in the rule setters the
            // power role and the rule index come first.
            Bench.AllNone(e.setPowerDataObject(1, 2, 0x12345), e.resetPowerDataObjectToDefault(2, 3), e.setPowerDataObjectEnabled(1, 4, 1),
                e.setRequestDataObject(0xABC), e.setPowerRole(2), e.setPowerRolePreferred(1), e.request(5), e.setOverride(6),
                e.setProtocolRevisionMax(3), e.setFlagMode(7, 2), e.setPeakCurrentConfiguration(8), e.setFastRoleSwapCurrent(9));
            Bench.Expect(serial, 6, "setPowerDataObject(1, 2, 74565)", "resetPowerDataObjectToDefault(2, 3)",
                "setPowerDataObjectEnabled(1, 4, 1)", "setRequestDataObject(2748)", "setPowerRole(2)", "setPowerRolePreferred(1)",
                "request(5)", "setOverride(6)", "setProtocolRevisionMax(3)", "setFlagMode(7, 2)", "setPeakCurrentConfiguration(8)",
                "setFastRoleSwapCurrent(9)");
        }

        [Fact]
        public void Rail()
        {
            using var pm = new MTMPM1();
            uint serial = Bench.Connect(pm.module);
            var e = pm.rail[1];
            // Several wrapper names differ from the native ones: setCurrentSetpoint reaches
            // pModule_ioCurrent_setCurrent, setVoltageSetpoint reaches pModule_rail_setVoltage and
            // setResistanceSetpoint reaches pModule_rail_setResistance; setVoltageMinLimit(-5)
            // checks a negative value.
            Bench.AllNone(e.setCurrentSetpoint(100), e.setCurrentLimit(200), e.setEnable(1), e.setVoltageSetpoint(3300000),
                e.setVoltageMinLimit(-5), e.setVoltageMaxLimit(5000000), e.setPowerSetpoint(300), e.setPowerLimit(400),
                e.setResistanceSetpoint(500), e.setKelvinSensingEnable(1), e.setOperationalMode(2), e.clearFaults());
            Bench.Expect(serial, 1, "pModule_ioCurrent_setCurrent(100)", "pModule_ioCurrent_setCurrentLimit(200)",
                "pModule_ioCurrent_setEnable(1)", "pModule_rail_setVoltage(3300000)", "pModule_rail_setVoltageMinLimit(-5)",
                "pModule_rail_setVoltageMaxLimit(5000000)", "pModule_rail_setPower(300)", "pModule_rail_setPowerLimit(400)",
                "pModule_rail_setResistance(500)", "pModule_rail_setKelvinSensingEnable(1)", "pModule_rail_setOperationalMode(2)",
                "pModule_rail_clearFaults()");
        }

        [Fact]
        public void RCServo()
        {
            using var stem = new USBStem();
            uint serial = Bench.Connect(stem.module);
            var e = stem.servo[7];
            // servo[7] makes every call carry index 7; setPosition(128) checks that the upper half
            // of the byte range arrives unchanged.
            Bench.AllNone(e.setEnable(1), e.setPosition(128), e.setReverse(1));
            Bench.Expect(serial, 7, "pModule_rcservo_setEnable(1)", "pModule_rcservo_setPosition(128)", "pModule_rcservo_setReverse(1)");
        }

        [Fact]
        public void Relay()
        {
            using var relay = new MTMRelay();
            uint serial = Bench.Connect(relay.module);
            // relay[2] is the MTMRelay's third relay, so the call carries index 2.
            Bench.AllNone(relay.relay[2].setEnable(1));
            Bench.Expect(serial, 2, "pModule_relay_setEnable(1)");
        }

        [Fact]
        public void Signal()
        {
            using var stem = new MTMUSBStem();
            uint serial = Bench.Connect(stem.module);
            var e = stem.signal[4];
            // The T3 and T2 times get different values, 3000 and 2000, so a swap between the two
            // setters would show.
            Bench.AllNone(e.setEnable(1), e.setInvert(1), e.setT3Time(3000), e.setT2Time(2000));
            Bench.Expect(serial, 4, "pModule_signal_setEnable(1)", "pModule_signal_setInvert(1)", "pModule_signal_setT3Time(3000)",
                "pModule_signal_setT2Time(2000)");
        }

        [Fact]
        public void Store()
        {
            using var stem = new USBStem();
            uint serial = Bench.Connect(stem.module);
            var e = stem.store[2];
            // setSlotLocked(6, 1) checks that the slot comes before the lock flag.
            Bench.AllNone(e.slotEnable(4), e.slotDisable(5), e.setSlotLocked(6, 1));
            Bench.Expect(serial, 2, "pModule_store_slotEnable(4)", "pModule_store_slotDisable(5)", "pModule_store_setSlotLocked(6, 1)");
        }

        [Fact]
        public void System()
        {
            using var stem = new USBStem();
            uint serial = Bench.Connect(stem.module);
            var e = stem.system;
            // save, reset, logEvents and resetDeviceToFactoryDefaults take no argument and appear
            // with empty parentheses; the rest get distinct values, so a crossed mapping shows.
            Bench.AllNone(e.setRouter(2), e.setHBInterval(3), e.setLED(1), e.setLEDMaxBrightness(4), e.setBootSlot(5), e.save(),
                e.reset(), e.logEvents(), e.setModuleSoftwareOffset(6), e.routeToMe(1), e.setPowerLimitMax(7),
                e.setInputPowerBehavior(8), e.resetDeviceToFactoryDefaults(), e.setLinkInterface(9));
            Bench.Expect(serial, 0, "pModule_system_setRouter(2)", "pModule_system_setHBInterval(3)", "pModule_system_setLED(1)",
                "pModule_system_setLEDMaxBrightness(4)", "pModule_system_setBootSlot(5)", "pModule_system_save()",
                "pModule_system_reset()", "pModule_system_logEvents()", "pModule_system_setModuleSoftwareOffset(6)",
                "pModule_system_routeToMe(1)", "pModule_system_setPowerLimitMax(7)", "pModule_system_setInputPowerBehavior(8)",
                "pModule_system_resetDeviceToFactoryDefaults()", "pModule_system_setLinkInterface(9)");
        }

        [Fact]
        public void Timer()
        {
            using var stem = new USBStem();
            uint serial = Bench.Connect(stem.module);
            var e = stem.timer[5];
            // setExpiration(1000000) checks a value beyond 16 bits arriving unchanged.
            Bench.AllNone(e.setExpiration(1000000), e.setMode(1));
            Bench.Expect(serial, 5, "pModule_timer_setExpiration(1000000)", "pModule_timer_setMode(1)");
        }

        [Fact]
        public void UART()
        {
            using var hub = new USBHub3c();
            uint serial = Bench.Connect(hub.module);
            var e = hub.uart[1];
            // setBaudRate(115200) checks a value beyond 16 bits; the UART native names carry the
            // UARTClass_ prefix.
            Bench.AllNone(e.setEnable(1), e.setBaudRate(115200), e.setProtocol(2), e.setLinkChannel(3), e.setStopBits(1),
                e.setParity(2), e.setDataBits(8), e.setFlowControl(1));
            Bench.Expect(serial, 1, "UARTClass_setEnable(1)", "UARTClass_setBaudRate(115200)", "UARTClass_setProtocol(2)",
                "UARTClass_setLinkChannel(3)", "UARTClass_setStopBits(1)", "UARTClass_setParity(2)", "UARTClass_setDataBits(8)",
                "UARTClass_setFlowControl(1)");
        }

        [Fact]
        public void USB()
        {
            using var hub = new USBHub3p();
            uint serial = Bench.Connect(hub.module);
            var e = hub.usb;
            // Zero arguments, as in setSuperSpeedDataDisable(0) and setCC2Enable(0, 1), must pass
            // through too; 0xFF and 0x10 are expected as 255 and 16, and setPortCurrentLimit(4,
            // 900000) pairs a port with a wide value.
            Bench.AllNone(e.setPortEnable(1), e.setPortDisable(2), e.setDataEnable(3), e.setDataDisable(4), e.setHiSpeedDataEnable(5),
                e.setHiSpeedDataDisable(6), e.setSuperSpeedDataEnable(7), e.setSuperSpeedDataDisable(0), e.setPowerEnable(1),
                e.setPowerDisable(2), e.setHubMode(0xFF), e.clearPortErrorStatus(3), e.setUpstreamMode(1), e.setEnumerationDelay(250),
                e.setPortCurrentLimit(4, 900000), e.setPortMode(5, 12), e.setUpstreamBoostMode(2), e.setDownstreamBoostMode(3),
                e.setConnectMode(6, 1), e.setCC1Enable(7, 1), e.setCC2Enable(0, 1), e.setSBUEnable(1, 0), e.setCableFlip(2, 1),
                e.setAltModeConfig(3, 0x10));
            Bench.Expect(serial, 0, "USBClass_setPortEnable(1)", "USBClass_setPortDisable(2)", "USBClass_setDataEnable(3)",
                "USBClass_setDataDisable(4)", "USBClass_setHiSpeedDataEnable(5)", "USBClass_setHiSpeedDataDisable(6)",
                "USBClass_setSuperSpeedDataEnable(7)", "USBClass_setSuperSpeedDataDisable(0)", "USBClass_setPowerEnable(1)",
                "USBClass_setPowerDisable(2)", "USBClass_setHubMode(255)", "USBClass_clearPortErrorStatus(3)",
                "USBClass_setUpstreamMode(1)", "USBClass_setEnumerationDelay(250)", "USBClass_setPortCurrentLimit(4, 900000)",
                "USBClass_setPortMode(5, 12)", "USBClass_setUpstreamBoostMode(2)", "USBClass_setDownstreamBoostMode(3)",
                "USBClass_setConnectMode(6, 1)", "USBClass_setCC1Enable(7, 1)", "USBClass_setCC2Enable(0, 1)",
                "USBClass_setSBUEnable(1, 0)", "USBClass_setCableFlip(2, 1)", "USBClass_setAltModeConfig(3, 16)");
        }

        [Fact]
        public void USBSystem()
        {
            using var hub = new USBHub3p();
            uint serial = Bench.Connect(hub.module);
            var e = hub.hub;
            // This wrapper's native names are the three-letter ones listed below, taken as they
            // stand; setEnabledList(0x0F) is expected as 15.
            Bench.AllNone(e.setUpstream(1), e.setEnumerationDelay(250), e.setEnabledList(0x0F), e.setPowerBehavior(2),
                e.setDataRoleBehavior(3), e.setSelectorMode(4), e.setUpstreamHS(5), e.setUpstreamSS(6), e.setOverride(7),
                e.setDataHSMaxDatarate(480), e.setDataSSMaxDatarate(5000));
            Bench.Expect(serial, 0, "bwp(1)", "bwr(250)", "bwu(15)", "bwz(2)", "bxd(3)", "bxh(4)", "bxj(5)", "bxl(6)", "bxn(7)",
                "bxo(480)", "bxq(5000)");
        }

        /// <summary>
        /// Lists every entity type Bench.Drive handles, plus TemperatureClass, for which Drive has
        /// no setter, so only allocation and freeing are checked for it.
        /// </summary>
        public static readonly TheoryData<Type> Entities = new TheoryData<Type>
        {
            typeof(AnalogClass), typeof(AppClass), typeof(ClockClass), typeof(DigitalClass), typeof(EqualizerClass),
            typeof(EthernetClass), typeof(HDBaseTClass), typeof(I2CClass), typeof(MuxClass), typeof(PoEClass),
            typeof(PointerClass), typeof(PortClass), typeof(PowerDeliveryClass), typeof(RailClass), typeof(RCServoClass),
            typeof(RelayClass), typeof(SignalClass), typeof(StoreClass), typeof(SystemClass), typeof(TemperatureClass),
            typeof(TimerClass), typeof(UARTClass), typeof(USBClass), typeof(USBSystemClass),
        };

        /// <summary>
        /// An entity made with X() answers aErrConnection until init binds it; then it drives the
        /// index it was bound to, and disposing it frees its native entity once.
        /// </summary>
        [Theory]
        [MemberData(nameof(Entities))]
        public void OwnEntityBoundWithInitDrivesThatIndex(Type type)
        {
            // stem only supplies a connected module to bind to; its own native blocks are already
            // counted in live.
            using var stem = new USBStem();
            uint serial = Bench.Connect(stem.module);
            int live = NativeHeap.LiveCount;
            var entity = (EntityClass)Activator.CreateInstance(type);
            // The parameterless constructor allocates exactly one native block before any init.
            Assert.Equal(live + 1, NativeHeap.LiveCount);

            if (Bench.Drive(entity) is (aErr unbound, _))
            {
                // Unbound, the setter fails with aErrConnection; because Expect later sees only
                // one call, this attempt never reached the module.
                Assert.Equal(aErr.aErrConnection, unbound);
            }
            // init is looked up by its (ModuleClass, byte) signature; index 6 then shows up as the
            // prefix of the received command.
            type.GetMethod("init", new[] { typeof(ModuleClass), typeof(byte) }).Invoke(entity, new object[] { stem.module, (byte)6 });
            if (Bench.Drive(entity) is (aErr result, string name))
            {
                Assert.Equal(aErr.aErrNone, result);
                Bench.Expect(serial, 6, name + "(1)");
            }

            entity.Dispose();
            // The second Dispose must not free again: LiveCount coming back to live, not below it,
            // proves a single free.
            entity.Dispose();
            Assert.Equal(live, NativeHeap.LiveCount);
        }
    }
}
