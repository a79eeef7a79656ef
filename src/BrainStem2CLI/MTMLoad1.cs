/*
 * Allocates one native device object and exposes it through wrapper objects, each built over a
 * fixed byte offset inside that block. The constructor allocates before init, which computes every
 * address from the block pointer. Explicit disposal and finalization both reach FinalizeInstance,
 * which deletes the block and nulls the pointer, so the wrapper addresses are only meaningful
 * until then.
 */
using System;
using bs = Jalrevan.BrainStem;
namespace Jalrevan.BrainStem2CLI
{
public partial class MTMLoad1 : IDisposable
{
    private ModuleClass m_module;
    private AppClass[] m_app;
    private DigitalClass[] m_digital;
    private I2CClass[] m_i2c;
    private PointerClass[] m_pointer;
    private RailClass[] m_rail;
    private StoreClass[] m_store;
    private SystemClass m_system;
    private TemperatureClass m_temperature;
    private TimerClass[] m_timer;
    private unsafe aMTMLoad1* _aMTMLoad1;

    /// <summary>
    /// Creates the native device object and lays the wrappers over it.
    /// </summary>
    public unsafe MTMLoad1()
    {
        // init depends on this pointer, so the allocation has to come first.
        _aMTMLoad1 = NativeHeap.New<aMTMLoad1>();
        init();
    }

    /// <summary>
    /// Runs only if Dispose() was never called, because Dispose() suppresses finalization.
    /// </summary>
    ~MTMLoad1()
    {
        Dispose(false);
    }

    public ModuleClass module    {      get {return m_module;}      set {m_module = value;}    }
    public AppClass[] app    {      get {return m_app;}      set {m_app = value;}    }
    public DigitalClass[] digital    {      get {return m_digital;}      set {m_digital = value;}    }
    public I2CClass[] i2c    {      get {return m_i2c;}      set {m_i2c = value;}    }
    public PointerClass[] pointer    {      get {return m_pointer;}      set {m_pointer = value;}    }
    public RailClass[] rail    {      get {return m_rail;}      set {m_rail = value;}    }
    public StoreClass[] store    {      get {return m_store;}      set {m_store = value;}    }
    public SystemClass system    {      get {return m_system;}      set {m_system = value;}    }
    public TemperatureClass temperature    {      get {return m_temperature;}      set {m_temperature = value;}    }
    public TimerClass[] timer    {      get {return m_timer;}      set {m_timer = value;}    }

    private unsafe void init()
    {
            // The module wrapper sits at offset 0.
            m_module = new ModuleClass((bs.Module*)_aMTMLoad1);
                m_app = new AppClass[4];
            for(int i=0; i < m_app.Length; i++)
            {
                // app entries are 8 bytes apart, from 12 to 12 + 3 * 8 = 36.
                m_app[i] = new AppClass((bs.AppClass*)((byte*)_aMTMLoad1 + 12 + i * 8));
            }
                m_digital = new DigitalClass[4];
            for(int i=0; i < m_digital.Length; i++)
            {
                // digital occupies 44 to 68, so the I2C entry starts at 76.
                m_digital[i] = new DigitalClass((bs.DigitalClass*)((byte*)_aMTMLoad1 + 44 + i * 8));
            }
                m_i2c = new I2CClass[1];
            for(int i=0; i < m_i2c.Length; i++)
            {
                // The single I2C entry spans 12 bytes, 76 to 88, which is where pointer[0] begins.
                m_i2c[i] = new I2CClass((bs.I2CClass*)((byte*)_aMTMLoad1 + 76 + i * 12));
            }
                m_pointer = new PointerClass[4];
            for(int i=0; i < m_pointer.Length; i++)
            {
                // pointer[3] is at 88 + 3 * 8 = 112, and the lone rail entry follows at 120.
                m_pointer[i] = new PointerClass((bs.PointerClass*)((byte*)_aMTMLoad1 + 88 + i * 8));
            }
                m_rail = new RailClass[1];
            for(int i=0; i < m_rail.Length; i++)
            {
                m_rail[i] = new RailClass((bs.RailClass*)((byte*)_aMTMLoad1 + 120 + i * 8));
            }
            // System is built before store, but store lies below it at 128 and 136. Offsets are
            // absolute, so this order does not matter.
            m_system = new SystemClass((bs.SystemClass*)((byte*)_aMTMLoad1 + 144));
                m_store = new StoreClass[2];
            for(int i=0; i < m_store.Length; i++)
            {
                m_store[i] = new StoreClass((bs.StoreClass*)((byte*)_aMTMLoad1 + 128 + i * 8));
            }
            // temperature is at 152.
            m_temperature = new TemperatureClass((bs.TemperatureClass*)((byte*)_aMTMLoad1 + 152));
                m_timer = new TimerClass[8];
            for(int i=0; i < m_timer.Length; i++)
            {
                // timer entries run from 160 to 160 + 7 * 8 = 216.
                m_timer[i] = new TimerClass((bs.TimerClass*)((byte*)_aMTMLoad1 + 160 + i * 8));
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
        NativeHeap.Delete(_aMTMLoad1);
        _aMTMLoad1 = null;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        // Either branch deletes the native block through FinalizeInstance.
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
        // Prevents a later Dispose(false) from the finalizer after the block is gone.
        System.GC.SuppressFinalize(this);
        // Keeps this object alive until Dispose has finished.
        GC.KeepAlive(this);
    }
}
}
