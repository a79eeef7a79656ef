/*
 * Allocates one native device object and exposes it through wrapper objects placed at fixed byte
 * offsets inside it. The wrappers include a nested hub wrapper that lays its own port wrappers
 * over offsets from the hub's address. The constructor allocates before calling init, because
 * every address is derived from the block pointer. Both disposal paths end in FinalizeInstance,
 * which deletes the whole block, hub and ports included, and nulls the pointer. The hub wrapper
 * deletes nothing itself and only forwards its disposal flag to its base class.
 */
using System;
using bs = Jalrevan.BrainStem;
namespace Jalrevan.BrainStem2CLI
{
public partial class MTMIOSerial : IDisposable
{
    private ModuleClass m_module;
    private AppClass[] m_app;
    private DigitalClass[] m_digital;
    private UARTClass[] m_uart;
    private I2CClass[] m_i2c;
    private PointerClass[] m_pointer;
    private RailClass[] m_rail;
    private RCServoClass[] m_servo;
    private SignalClass[] m_signal;
    private StoreClass[] m_store;
    private SystemClass m_system;
    private TemperatureClass m_temperature;
    private TimerClass[] m_timer;
    private USBClass m_usb;
    private MTMIOSerial.HubClass m_hub;
    /// <summary>
    /// Start of the native block, and the base of every offset in init, the hub's included. It is
    /// null after FinalizeInstance.
    /// </summary>
    private unsafe aMTMIOSerial* _aMTMIOSerial;

    /// <summary>
    /// Creates the native device object and lays the wrappers over it.
    /// </summary>
    public unsafe MTMIOSerial()
    {
        // This has to come before init, which computes all wrapper addresses from this pointer.
        _aMTMIOSerial = NativeHeap.New<aMTMIOSerial>();
        init();
    }

    /// <summary>
    /// Reached only when Dispose() was skipped, because Dispose() suppresses finalization.
    /// </summary>
    ~MTMIOSerial()
    {
        Dispose(false);
    }

    public ModuleClass module    {      get {return m_module;}      set {m_module = value;}    }
    public AppClass[] app    {      get {return m_app;}      set {m_app = value;}    }
    public DigitalClass[] digital    {      get {return m_digital;}      set {m_digital = value;}    }
    public UARTClass[] uart    {      get {return m_uart;}      set {m_uart = value;}    }
    public I2CClass[] i2c    {      get {return m_i2c;}      set {m_i2c = value;}    }
    public PointerClass[] pointer    {      get {return m_pointer;}      set {m_pointer = value;}    }
    public RailClass[] rail    {      get {return m_rail;}      set {m_rail = value;}    }
    public RCServoClass[] servo    {      get {return m_servo;}      set {m_servo = value;}    }
    public SignalClass[] signal    {      get {return m_signal;}      set {m_signal = value;}    }
    public StoreClass[] store    {      get {return m_store;}      set {m_store = value;}    }
    public SystemClass system    {      get {return m_system;}      set {m_system = value;}    }
    public TemperatureClass temperature    {      get {return m_temperature;}      set {m_temperature = value;}    }
    public TimerClass[] timer    {      get {return m_timer;}      set {m_timer = value;}    }
    public USBClass usb    {      get {return m_usb;}      set {m_usb = value;}    }
    public MTMIOSerial.HubClass hub    {      get {return m_hub;}      set {m_hub = value;}    }

    private unsafe void init()
    {
            // The module wrapper is at offset 0.
            m_module = new ModuleClass((bs.Module*)_aMTMIOSerial);
                m_app = new AppClass[4];
            for(int i=0; i < m_app.Length; i++)
            {
                // app[0] is at 60 and app[3] at 60 + 3 * 8 = 84. The digital group follows at 92.
                m_app[i] = new AppClass((bs.AppClass*)((byte*)_aMTMIOSerial + 60 + i * 8));
            }
                m_digital = new DigitalClass[8];
            for(int i=0; i < m_digital.Length; i++)
            {
                // digital[7] is at 92 + 7 * 8 = 148, so the next free byte, 156, is where the
                // single I2C entry sits.
                m_digital[i] = new DigitalClass((bs.DigitalClass*)((byte*)_aMTMIOSerial + 92 + i * 8));
            }
                m_uart = new UARTClass[4];
            for(int i=0; i < m_uart.Length; i++)
            {
                // init builds uart before i2c, but in memory uart comes after it. The 12-byte I2C
                // entry at 156 ends at 168, where uart[0] starts; uart[3] is at 192, and the
                // pointer group is at 200.
                m_uart[i] = new UARTClass((bs.UARTClass*)((byte*)_aMTMIOSerial + 168 + i * 8));
            }
                m_i2c = new I2CClass[1];
            for(int i=0; i < m_i2c.Length; i++)
            {
                m_i2c[i] = new I2CClass((bs.I2CClass*)((byte*)_aMTMIOSerial + 156 + i * 12));
            }
                m_pointer = new PointerClass[4];
            for(int i=0; i < m_pointer.Length; i++)
            {
                m_pointer[i] = new PointerClass((bs.PointerClass*)((byte*)_aMTMIOSerial + 200 + i * 8));
            }
                m_rail = new RailClass[3];
            for(int i=0; i < m_rail.Length; i++)
            {
                // The three rail entries are at 232, 240 and 248. The servo group, built later in
                // init, starts at 256.
                m_rail[i] = new RailClass((bs.RailClass*)((byte*)_aMTMIOSerial + 232 + i * 8));
            }
                m_signal = new SignalClass[5];
            for(int i=0; i < m_signal.Length; i++)
            {
                m_signal[i] = new SignalClass((bs.SignalClass*)((byte*)_aMTMIOSerial + 320 + i * 8));
            }
                m_store = new StoreClass[2];
            for(int i=0; i < m_store.Length; i++)
            {
                m_store[i] = new StoreClass((bs.StoreClass*)((byte*)_aMTMIOSerial + 360 + i * 8));
            }
                m_servo = new RCServoClass[8];
            for(int i=0; i < m_servo.Length; i++)
            {
                // Servo entries run from 256 to 256 + 7 * 8 = 312, just below signal at 320,
                // although they are built after signal and store. Every offset is absolute, so
                // statement order does not affect placement.
                m_servo[i] = new RCServoClass((bs.RCServoClass*)((byte*)_aMTMIOSerial + 256 + i * 8));
            }
            m_system = new SystemClass((bs.SystemClass*)((byte*)_aMTMIOSerial + 376));
            m_temperature = new TemperatureClass((bs.TemperatureClass*)((byte*)_aMTMIOSerial + 384));
                m_timer = new TimerClass[8];
            for(int i=0; i < m_timer.Length; i++)
            {
                m_timer[i] = new TimerClass((bs.TimerClass*)((byte*)_aMTMIOSerial + 392 + i * 8));
            }
            // usb follows the last timer entry, which is at 392 + 7 * 8 = 448.
            m_usb = new USBClass((bs.USBClass*)((byte*)_aMTMIOSerial + 456));
            // The hub lies low in the block at offset 12, below the app group at 60. It is cast to
            // the nested hub type so that HubClass can reach its ports from this address.
            m_hub = new MTMIOSerial.HubClass((aMTMIOSerial.HubClass*)((byte*)_aMTMIOSerial + 12));
    }

    private void DestroyInstance()
    {
        FinalizeInstance();
    }

    /// <summary>
    /// Frees the native device object once, on either path.
    /// </summary>
    private unsafe void FinalizeInstance()
    {
        NativeHeap.Delete(_aMTMIOSerial);
        _aMTMIOSerial = null;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        // Both branches end in FinalizeInstance, so the block, hub included, is deleted on either
        // path.
        if (disposing)
        {
            DestroyInstance();
        }
        else
        {
            FinalizeInstance();
        }
    }
    public void Dispose()
    {
        Dispose(true);
        // Stops the finalizer from running Dispose(false) once the block has been deleted.
        System.GC.SuppressFinalize(this);
        // Keeps this object reachable until Dispose has finished its work.
        GC.KeepAlive(this);
    }
    /// <summary>
    /// Wraps the hub entity inside the device block. Its base class receives the same address,
    /// viewed as a USB system entity, and its ports are laid at offsets from that address.
    /// </summary>
    public class HubClass : USBSystemClass
    {
        private PortClass[] m_port;
        /// <summary>
        /// Points into the enclosing MTMIOSerial block, which owns this memory.
        /// </summary>
        private unsafe aMTMIOSerial.HubClass* _hub;

        /// <summary>
        /// Refers to the hub entity inside the device object and builds its ports.
        /// </summary>
        internal unsafe HubClass(aMTMIOSerial.HubClass* hub) : base((bs.USBSystemClass*)hub)
        {
            // Stored before init, which derives the port addresses from it.
            _hub = hub;
            init();
        }

        private void toggle()
        {
        }
        private void setAttachDetachStateOfAllPorts()
        {
        }

        public PortClass[] port    {      get {return m_port;}      set {m_port = value;}    }

        private unsafe void init()
        {
                m_port = new PortClass[4];
            for(int i=0; i < m_port.Length; i++)
            {
                // Port offsets are relative to the hub, not to the device: port[3] is at hub + 8 +
                // 3 * 8 = hub + 32, which is 12 + 32 = 44 bytes into the device block.
                m_port[i] = new PortClass((bs.PortClass*)((byte*)_hub + 8 + i * 8));
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // Both branches pass the same flag on to the base. Nothing is deleted here, because
            // the hub lives inside the block that MTMIOSerial frees.
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
}
