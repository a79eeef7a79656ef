/*
 * Allocates one native device object on a native heap and exposes it through wrapper objects, each
 * built over a fixed byte offset inside that single block. The constructor allocates first and
 * only then runs init, because every wrapper address is computed from the block pointer. Disposal,
 * whether explicit or through the finalizer, ends in FinalizeInstance, which deletes the block and
 * clears the pointer. The wrappers hold addresses inside that block, so those addresses are only
 * meaningful while it is alive.
 */
using System;
using bs = Jalrevan.BrainStem;
namespace Jalrevan.BrainStem2CLI
{
public partial class MTMEtherStem : IDisposable
{
    private ModuleClass m_module;
    private AppClass[] m_app;
    private ClockClass m_clock;
    private DigitalClass[] m_digital;
    private I2CClass[] m_i2c;
    private PointerClass[] m_pointer;
    private RCServoClass[] m_servo;
    private SignalClass[] m_signal;
    private SystemClass m_system;
    private StoreClass[] m_store;
    private TimerClass[] m_timer;
    /// <summary>
    /// Start of the native block: every wrapper address is this pointer plus a byte offset. It is
    /// null after FinalizeInstance.
    /// </summary>
    private unsafe aMTMEtherStem* _aMTMEtherStem;

    /// <summary>
    /// Creates the native device object and lays the wrappers over it.
    /// </summary>
    public unsafe MTMEtherStem()
    {
        // This has to run before init, which derives every wrapper address from this pointer.
        _aMTMEtherStem = NativeHeap.New<aMTMEtherStem>();
        init();
    }

    /// <summary>
    /// Runs only when Dispose() was not called, because Dispose() suppresses finalization. It takes
    /// the false branch of Dispose(bool).
    /// </summary>
    ~MTMEtherStem()
    {
        Dispose(false);
    }

    public ModuleClass module    {      get {return m_module;}      set {m_module = value;}    }
    public AppClass[] app    {      get {return m_app;}      set {m_app = value;}    }
    public ClockClass clock    {      get {return m_clock;}      set {m_clock = value;}    }
    public DigitalClass[] digital    {      get {return m_digital;}      set {m_digital = value;}    }
    public I2CClass[] i2c    {      get {return m_i2c;}      set {m_i2c = value;}    }
    public PointerClass[] pointer    {      get {return m_pointer;}      set {m_pointer = value;}    }
    public RCServoClass[] servo    {      get {return m_servo;}      set {m_servo = value;}    }
    public SignalClass[] signal    {      get {return m_signal;}      set {m_signal = value;}    }
    public SystemClass system    {      get {return m_system;}      set {m_system = value;}    }
    public StoreClass[] store    {      get {return m_store;}      set {m_store = value;}    }
    public TimerClass[] timer    {      get {return m_timer;}      set {m_timer = value;}    }

    private unsafe void init()
    {
            // The module wrapper sits at offset 0, the start of the block.
            m_module = new ModuleClass((bs.Module*)_aMTMEtherStem);
                m_app = new AppClass[4];
            for(int i=0; i < m_app.Length; i++)
            {
                // Entries are 8 bytes apart: app[0] is at offset 44 and app[3] at 44 + 3 * 8 = 68.
                m_app[i] = new AppClass((bs.AppClass*)((byte*)_aMTMEtherStem + 44 + i * 8));
            }
            m_clock = new ClockClass((bs.ClockClass*)((byte*)_aMTMEtherStem + 76));
                m_digital = new DigitalClass[15];
            for(int i=0; i < m_digital.Length; i++)
            {
                // digital[14], the last of 15, is at 84 + 14 * 8 = 196, so the I2C group starts
                // right after it at 204.
                m_digital[i] = new DigitalClass((bs.DigitalClass*)((byte*)_aMTMEtherStem + 84 + i * 8));
            }
                m_i2c = new I2CClass[2];
            for(int i=0; i < m_i2c.Length; i++)
            {
                // I2C entries are 12 bytes apart rather than 8: i2c[1] is at 216, and the pointer
                // group begins at 204 + 2 * 12 = 228.
                m_i2c[i] = new I2CClass((bs.I2CClass*)((byte*)_aMTMEtherStem + 204 + i * 12));
            }
                m_pointer = new PointerClass[4];
            for(int i=0; i < m_pointer.Length; i++)
            {
                m_pointer[i] = new PointerClass((bs.PointerClass*)((byte*)_aMTMEtherStem + 228 + i * 8));
            }
                m_servo = new RCServoClass[8];
            for(int i=0; i < m_servo.Length; i++)
            {
                m_servo[i] = new RCServoClass((bs.RCServoClass*)((byte*)_aMTMEtherStem + 260 + i * 8));
            }
                m_signal = new SignalClass[5];
            for(int i=0; i < m_signal.Length; i++)
            {
                m_signal[i] = new SignalClass((bs.SignalClass*)((byte*)_aMTMEtherStem + 324 + i * 8));
            }
            // System is built before store, although store lies lower in memory at 364, 372 and
            // 380. Each offset is absolute, so the order of these statements does not change the
            // layout.
            m_system = new SystemClass((bs.SystemClass*)((byte*)_aMTMEtherStem + 388));
                m_store = new StoreClass[3];
            for(int i=0; i < m_store.Length; i++)
            {
                m_store[i] = new StoreClass((bs.StoreClass*)((byte*)_aMTMEtherStem + 364 + i * 8));
            }
                m_timer = new TimerClass[8];
            for(int i=0; i < m_timer.Length; i++)
            {
                // timer[7] is at 396 + 7 * 8 = 452, the highest wrapper address in the block.
                m_timer[i] = new TimerClass((bs.TimerClass*)((byte*)_aMTMEtherStem + 396 + i * 8));
            }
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
        NativeHeap.Delete(_aMTMEtherStem);
        _aMTMEtherStem = null;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        // Both branches end in FinalizeInstance, so the block is deleted whether disposal comes
        // from Dispose() or from the finalizer.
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
        // Keeps the finalizer from running Dispose(false) after the block has already been deleted
        // here.
        System.GC.SuppressFinalize(this);
        // Keeps this object reachable until this point, so it cannot be collected while the calls
        // above are still running.
        GC.KeepAlive(this);
    }
}
}
