using System;

namespace Jalrevan.BrainStem2CLI
{
    public partial class UARTClass : EntityClass
    {
        /// <summary>
        /// Owns a new native entity, to be bound with init.
        /// </summary>
        unsafe public UARTClass()
        {
            this._pEntity = NativeHeap.New<Jalrevan.BrainStem.UARTClass>();
            this._rEntity = this._pEntity;
        }

        /// <summary>
        /// Refers to an entity inside a device's native object, which the device owns.
        /// </summary>
        unsafe internal UARTClass(Jalrevan.BrainStem.UARTClass* entity)
        {
            this._rEntity = entity;
        }

        /// <summary>
        /// Binds the native UART entity to the module's native object first, then runs the managed
        /// base init with entity type 35 and the same index, so both layers refer to the same
        /// entity slot.
        /// </summary>
        unsafe public void init(ModuleClass module, Byte index)
        {

            NativeMethods.UARTClass_init(this._rEntity, module.getModule(), index);

            // The 35 must stay in step with the entity type the native layer uses for UART, or the
            // managed state will describe another entity.
            init(module, 35, index);
        }
           
        #region Methods
        #region Public 

        /// <summary>
        /// Enables or disables the UART interface.
        /// </summary>
        unsafe public aErr setEnable(Byte enabled)
        {

            // The byte goes to the native driver unchanged; this wrapper does no range check, so
            // the return code is the only report of a rejected value.
            global::aErr local_return = NativeMethods.UARTClass_setEnable(this._rEntity, enabled);

            // Keeps this object reachable until the native call returns, so the finalizer cannot
            // free the native entity while it is still in use.
            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// Sets the UART baud rate.
        /// </summary>
        unsafe public aErr setBaudRate(UInt32 rate)
        {

            // The rate passes through unchanged as a 32-bit value; any limit on allowed rates
            // comes from the native driver's error code.
            global::aErr local_return = NativeMethods.UARTClass_setBaudRate(this._rEntity, rate);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// Sets the UART protocol.
        /// </summary>
        unsafe public aErr setProtocol(Byte protocol)
        {

            global::aErr local_return = NativeMethods.UARTClass_setProtocol(this._rEntity, protocol);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// Sets the UART link channel.
        /// </summary>
        unsafe public aErr setLinkChannel(Byte channel)
        {

            global::aErr local_return = NativeMethods.UARTClass_setLinkChannel(this._rEntity, channel);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// Sets the number of stop bits.
        /// </summary>
        unsafe public aErr setStopBits(Byte stopBits)
        {

            global::aErr local_return = NativeMethods.UARTClass_setStopBits(this._rEntity, stopBits);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// Sets the parity mode used.
        /// </summary>
        unsafe public aErr setParity(Byte parity)
        {

            global::aErr local_return = NativeMethods.UARTClass_setParity(this._rEntity, parity);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// Sets the number of data bits.
        /// </summary>
        unsafe public aErr setDataBits(Byte dataBits)
        {

            global::aErr local_return = NativeMethods.UARTClass_setDataBits(this._rEntity, dataBits);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }

        /// <summary>
        /// Sets the flow control mode.
        /// </summary>
        unsafe public aErr setFlowControl(Byte flowControl)
        {

            global::aErr local_return = NativeMethods.UARTClass_setFlowControl(this._rEntity, flowControl);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
        
        #endregion

        #endregion

        private void Destruct()
        {
            FinalizeNative();
        }

        /// <summary>
        /// Frees the native entity only if this wrapper owns it, and only once.
        /// </summary>
        unsafe private void FinalizeNative()
        {
            NativeHeap.Delete(this._pEntity);
            this._pEntity = null;
        }

        #region Overrides

        /// <summary>
        /// Lets a corrupted-state exception raised during native teardown reach this method's
        /// try/finally, so base cleanup still runs.
        /// </summary>
        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {

            // An explicit Dispose destructs the native entity; the finalizer path only releases
            // native memory, and base cleanup runs either way.
            if (disposing != false)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    // In a finally block so the base entity is released even when Destruct throws.
                    base.Dispose(true);
                }
                return;
            }

            try
            {
                FinalizeNative();
            }
            finally
            {
                base.Dispose(false);
            }
         
        }
            

        #endregion
        #region "Fields"

        #region Unmanaged fields
        #region Unmanaged private fields 
        
        /// <summary>
        /// Two native pointers are kept; every call in this class goes through _rEntity.
        /// </summary>
        unsafe private Jalrevan.BrainStem.UARTClass* _pEntity;
        unsafe private Jalrevan.BrainStem.UARTClass* _rEntity;


        #endregion 
        #endregion 
        #endregion 
    }
}
