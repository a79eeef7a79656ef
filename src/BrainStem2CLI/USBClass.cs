using System;

namespace Jalrevan.BrainStem2CLI
{
    public partial class USBClass : EntityClass
    {

        /// <summary>
        /// Owns a new native entity, to be bound with init.
        /// </summary>
        unsafe public USBClass()
        {
            this._pEntity = NativeHeap.New<Jalrevan.BrainStem.USBClass>();
            this._rEntity = this._pEntity;
        }

        /// <summary>
        /// Refers to an entity inside a device's native object, which the device owns.
        /// </summary>
        unsafe internal USBClass(Jalrevan.BrainStem.USBClass* entity)
        {
            this._rEntity = entity;
        }

        /// <summary>
        /// Binds the native USB entity to the module's native object, then runs the managed base
        /// init with entity type 18 and the same index.
        /// </summary>
        unsafe public void init(ModuleClass module, Byte index)
        {

            NativeMethods.USBClass_init(this._rEntity, module.getModule(), index);

            // The 18 must match the entity type the native layer uses for USB, or the managed
            // state will describe another entity.
            init(module, 18, index);
        }
           
        #region Methods
        #region Public 

        /// <summary>
        /// The port enable command will enable USB port for operation.
        /// </summary>
        /// <param name='channel'>Port of the module</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setPortEnable(Byte channel)
        {

            // The channel byte is forwarded unchanged; an out-of-range port shows up only in the
            // returned error code.
            global::aErr local_return = NativeMethods.USBClass_setPortEnable(this._rEntity, channel);

            // Keeps the wrapper alive across the native call so finalization cannot release the
            // entity during the call.
            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// The port disable command will disable USB port for operation.
        /// </summary>
        /// <param name='channel'>Port of the module</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setPortDisable(Byte channel)
        {

            global::aErr local_return = NativeMethods.USBClass_setPortDisable(this._rEntity, channel);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// The setDataEnable command will enable the data lines of the port.
        /// </summary>
        /// <param name='channel'>Port of the module</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setDataEnable(Byte channel)
        {

            global::aErr local_return = NativeMethods.USBClass_setDataEnable(this._rEntity, channel);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// The setDataDisable command will disable the data lines of the port.
        /// </summary>
        /// <param name='channel'>Port of the module</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setDataDisable(Byte channel)
        {

            global::aErr local_return = NativeMethods.USBClass_setDataDisable(this._rEntity, channel);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// The hi speed data enable command will enable the hi-speed data lines of the port.
        /// </summary>
        /// <param name='channel'>Port of the module</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setHiSpeedDataEnable(Byte channel)
        {

            global::aErr local_return = NativeMethods.USBClass_setHiSpeedDataEnable(this._rEntity, channel);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// The hi speed data disable command will disable the hi-speed data lines of the port.
        /// </summary>
        /// <param name='channel'>Port of the module</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setHiSpeedDataDisable(Byte channel)
        {

            global::aErr local_return = NativeMethods.USBClass_setHiSpeedDataDisable(this._rEntity, channel);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// The super_speed data enable command will enable the SuperSpeed data lines of the port.
        /// </summary>
        /// <param name='channel'>Port of the module</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setSuperSpeedDataEnable(Byte channel)
        {

            global::aErr local_return = NativeMethods.USBClass_setSuperSpeedDataEnable(this._rEntity, channel);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// The super_speed data disable command will disable the SuperSpeed data lines of the port.
        /// </summary>
        /// <param name='channel'>Port of the module</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setSuperSpeedDataDisable(Byte channel)
        {

            global::aErr local_return = NativeMethods.USBClass_setSuperSpeedDataDisable(this._rEntity, channel);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// The setPowerEnable command will enable power on the port.
        /// </summary>
        /// <param name='channel'>Port of the module</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setPowerEnable(Byte channel)
        {

            global::aErr local_return = NativeMethods.USBClass_setPowerEnable(this._rEntity, channel);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// The setPowerDisable command will disable power on the port.
        /// </summary>
        /// <param name='channel'>Port of the module</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setPowerDisable(Byte channel)
        {

            global::aErr local_return = NativeMethods.USBClass_setPowerDisable(this._rEntity, channel);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// Configures the hub's features for the desired operational mode.
        /// </summary>
        /// <param name='mode'>Hub mode value</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setHubMode(UInt32 mode)
        {

            // The full 32-bit mode value goes to the hub unchanged; this wrapper does not split or
            // check its bits.
            global::aErr local_return = NativeMethods.USBClass_setHubMode(this._rEntity, mode);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// Clear port error status
        /// </summary>
        /// <param name='channel'>Port of the module</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr clearPortErrorStatus(Byte channel)
        {

            global::aErr local_return = NativeMethods.USBClass_clearPortErrorStatus(this._rEntity, channel);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// Sets the mode of the upstream port.
        /// </summary>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setUpstreamMode(Byte mode)
        {

            global::aErr local_return = NativeMethods.USBClass_setUpstreamMode(this._rEntity, mode);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// Sets the enumeration delay.
        /// </summary>
        /// <param name='ms_delay'>Delay in milliseconds</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setEnumerationDelay(UInt32 ms_delay)
        {

            // The delay is in milliseconds and is forwarded unchanged; zero is passed through like
            // any other value.
            global::aErr local_return = NativeMethods.USBClass_setEnumerationDelay(this._rEntity, ms_delay);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// Sets a current limit on a port.
        /// </summary>
        /// <param name='channel'>Port of the module</param>
        /// <param name='microamps'>New current limit value</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setPortCurrentLimit(Byte channel, UInt32 microamps)
        {

            // The limit is in microamps, so 500 mA is passed as 500000; the value is not checked
            // or rounded here.
            global::aErr local_return = NativeMethods.USBClass_setPortCurrentLimit(this._rEntity, channel, microamps);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// Sets the mode of the selected port.
        /// </summary>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setPortMode(Byte channel, UInt32 mode)
        {

            global::aErr local_return = NativeMethods.USBClass_setPortMode(this._rEntity, channel, mode);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }

        /// <summary>
        /// This command controls boosting for the upstream port.
        /// </summary>
        /// <param name='setting'>Boost mode setting</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setUpstreamBoostMode(Byte setting)
        {

            global::aErr local_return = NativeMethods.USBClass_setUpstreamBoostMode(this._rEntity, setting);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// This command controls boosting for the downstream port.
        /// </summary>
        /// <param name='setting'>Boost mode setting</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setDownstreamBoostMode(Byte setting)
        {

            global::aErr local_return = NativeMethods.USBClass_setDownstreamBoostMode(this._rEntity, setting);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// Sets the connect mode of the port.
        /// </summary>
        /// <param name='channel'>Port number for which this command is to be executed.</param>
        /// <param name='mode'>Connect mode of the port</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setConnectMode(Byte channel, Byte mode)
        {

            // Both channel and mode are raw bytes; which mode values are valid is decided by the
            // native driver.
            global::aErr local_return = NativeMethods.USBClass_setConnectMode(this._rEntity, channel, mode);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// The setCC1Enable command enables or disables CC1 pin on a port.
        /// </summary>
        /// <param name='channel'>Port number for which this behavior is to be implemented.</param>
        /// <param name='enable'>Enable or disable value</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setCC1Enable(Byte channel, Byte enable)
        {

            global::aErr local_return = NativeMethods.USBClass_setCC1Enable(this._rEntity, channel, enable);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// The setCC2Enable command enables or disables CC2 pin on a port.
        /// </summary>
        /// <param name='channel'>Port number for which this behavior is to be implemented.</param>
        /// <param name='enable'>Enable or disable value</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setCC2Enable(Byte channel, Byte enable)
        {

            global::aErr local_return = NativeMethods.USBClass_setCC2Enable(this._rEntity, channel, enable);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// This command enables/disables SBU pin routing.
        /// </summary>
        /// <param name='channel'>Port number for which this behavior is to be implemented.</param>
        /// <param name='enable'>Enable or disable value</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setSBUEnable(Byte channel, Byte enable)
        {

            global::aErr local_return = NativeMethods.USBClass_setSBUEnable(this._rEntity, channel, enable);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// The command controls the cable orientation of the port.
        /// </summary>
        /// <param name='channel'>Port number for which this behavior is to be implemented.</param>
        /// <param name='enable'>Enable or disable value</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setCableFlip(Byte channel, Byte enable)
        {

            global::aErr local_return = NativeMethods.USBClass_setCableFlip(this._rEntity, channel, enable);

            GC.KeepAlive(this);

            return((aErr)local_return);
        }
            
        /// <summary>
        /// The setAltModeConfig command controls alternate modes on the port.
        /// </summary>
        /// <param name='channel'>Port number for which this behavior is to be implemented.</param>
        /// <param name='configuration'>Bitwise configuration value to enable/disable various alt modes.</param>
        /// <returns> returns aErr indicating command completed or returned error</returns>
        unsafe public aErr setAltModeConfig(Byte channel, UInt32 configuration)
        {

            // The configuration is a bit mask sent whole, so to change one alt mode the caller
            // must build the full mask.
            global::aErr local_return = NativeMethods.USBClass_setAltModeConfig(this._rEntity, channel, configuration);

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
        
        unsafe private Jalrevan.BrainStem.USBClass* _pEntity;
        unsafe private Jalrevan.BrainStem.USBClass* _rEntity;


        #endregion 
        #endregion 
        #endregion 
    }
}
