/*
 * Lets managed code set options on a native port entity: each public setter passes the entity
 * pointer and its own arguments to the matching U.Port function and returns that function's aErr
 * unchanged. A wrapper either owns its native entity, which the public constructor allocates on
 * the native heap, or borrows one inside a device's native object through the internal
 * constructor. _pEntity holds only an owned pointer, while _rEntity is the pointer every call
 * uses. init binds the native entity to a module and index, then records the same binding in the
 * base entity. Disposal frees only the owned pointer, and every setter calls GC.KeepAlive so that
 * cleanup cannot run while a native call is still in progress.
 */
using System;
using System.Runtime.InteropServices;
namespace Jalrevan.BrainStem2CLI
{
    public partial class PortClass : EntityClass
    {
        /////////////////////////////
        // Instance variables
        private unsafe Jalrevan.BrainStem.PortClass* _pEntity;
        /// <summary>
        /// Every native call gets this pointer. It equals _pEntity when this wrapper owns the
        /// entity, and otherwise points at the device's entity, which disposal never frees.
        /// _pEntity stays null in the borrowed case, since only the public constructor assigns it.
        /// </summary>
        private unsafe Jalrevan.BrainStem.PortClass* _rEntity;
        /////////////////////////////
        // Constructors
        /// <summary>
        /// Owns a new native entity, to be bound with init.
        /// </summary>
        public unsafe PortClass ()
        {
            // DisposeNativeResources is the only place in this class that releases this
            // allocation.
            this._pEntity = NativeHeap.New<Jalrevan.BrainStem.PortClass> ();
            // In the owned case both fields name the same allocation, so the setters and disposal
            // work on one object.
            this._rEntity = this._pEntity;
        }

        /// <summary>
        /// Refers to an entity inside a device's native object, which the device owns.
        /// </summary>
        internal unsafe PortClass (Jalrevan.BrainStem.PortClass* entity)
        {
            // _pEntity keeps its default null, so disposing this wrapper passes null to
            // NativeHeap.Delete and never passes the device's memory.
            this._rEntity = entity;
        }
        /////////////////////////////
        // Public methods
        public unsafe void init(ModuleClass module, byte index)
        {
            // The native entity is bound first, with the native module pointer from getModule and
            // the index. The base init then records the same module, the port entity constant and
            // the index on the managed side, so a port bound at index 2 carries index 2 in both
            // layers.
            U.Port.init(this._rEntity, module.getModule(), index);
            this.init(module, Module.kBrainStemPort, index);
        }

        public unsafe aErr setPowerMode (byte powerMode)
        {
            // The native aErr comes back as it is, and this method raises no exception for a
            // failed set, so callers must check the result.
            aErr retVal = U.Port.setPowerMode (this._rEntity, powerMode);
            // This keeps the wrapper reachable until the native call above has returned. Without
            // it the object could be collected during the call, and the Dispose(false) path could
            // free _pEntity while native code still uses it.
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setEnabled (byte enable)
        {
            // The byte is forwarded without mapping to a bool, so whatever values the native
            // function accepts apply unchanged.
            aErr retVal = U.Port.setEnabled (this._rEntity, enable);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setDataEnabled (byte enable)
        {
            aErr retVal = U.Port.setDataEnabled (this._rEntity, enable);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setDataHSEnabled (byte enable)
        {
            aErr retVal = U.Port.setDataHSEnabled (this._rEntity, enable);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setDataHS1Enabled (byte enable)
        {
            // The HS1 and HS2 setters reach separate native functions, and setDataHSEnabled above
            // is its own native call rather than a combination of these two.
            aErr retVal = U.Port.setDataHS1Enabled (this._rEntity, enable);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setDataHS2Enabled (byte enable)
        {
            aErr retVal = U.Port.setDataHS2Enabled (this._rEntity, enable);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setDataSSEnabled (byte enable)
        {
            aErr retVal = U.Port.setDataSSEnabled (this._rEntity, enable);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setDataSS1Enabled (byte enable)
        {
            // The SS1 and SS2 setters follow the same split, each with its own native function,
            // apart from setDataSSEnabled.
            aErr retVal = U.Port.setDataSS1Enabled (this._rEntity, enable);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setDataSS2Enabled (byte enable)
        {
            aErr retVal = U.Port.setDataSS2Enabled (this._rEntity, enable);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setPowerEnabled (byte enable)
        {
            aErr retVal = U.Port.setPowerEnabled (this._rEntity, enable);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setVconnEnabled (byte enable)
        {
            aErr retVal = U.Port.setVconnEnabled (this._rEntity, enable);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setVconn1Enabled (byte enable)
        {
            // Vconn1 and Vconn2 have dedicated native calls, separate from the combined
            // setVconnEnabled.
            aErr retVal = U.Port.setVconn1Enabled (this._rEntity, enable);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setVconn2Enabled (byte enable)
        {
            aErr retVal = U.Port.setVconn2Enabled (this._rEntity, enable);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setCCEnabled (byte enable)
        {
            aErr retVal = U.Port.setCCEnabled (this._rEntity, enable);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setCC1Enabled (byte enable)
        {
            // CC1 and CC2 go through their own native functions, separate from setCCEnabled.
            aErr retVal = U.Port.setCC1Enabled (this._rEntity, enable);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setCC2Enabled (byte enable)
        {
            aErr retVal = U.Port.setCC2Enabled (this._rEntity, enable);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setVoltageSetpoint (uint value)
        {
            // The uint is passed as given; no scaling, unit conversion or range check happens in
            // this wrapper.
            aErr retVal = U.Port.setVoltageSetpoint (this._rEntity, value);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setMode (uint mode)
        {
            aErr retVal = U.Port.setMode (this._rEntity, mode);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setCurrentLimit (uint limit)
        {
            aErr retVal = U.Port.setCurrentLimit (this._rEntity, limit);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setCurrentLimitMode (byte mode)
        {
            // The limit value and the limit mode are set by two independent native calls, and this
            // class imposes no order between them.
            aErr retVal = U.Port.setCurrentLimitMode (this._rEntity, mode);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setPowerLimit (uint limit)
        {
            aErr retVal = U.Port.setPowerLimit (this._rEntity, limit);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setPowerLimitMode (byte mode)
        {
            aErr retVal = U.Port.setPowerLimitMode (this._rEntity, mode);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setCCCurrentLimit (byte value)
        {
            // Unlike setCurrentLimit, which takes a uint, this limit is only a byte wide.
            aErr retVal = U.Port.setCCCurrentLimit (this._rEntity, value);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setDataHSRoutingBehavior (byte mode)
        {
            aErr retVal = U.Port.setDataHSRoutingBehavior (this._rEntity, mode);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setDataSSRoutingBehavior (byte mode)
        {
            aErr retVal = U.Port.setDataSSRoutingBehavior (this._rEntity, mode);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setDataSBURoutingBehavior (byte mode)
        {
            aErr retVal = U.Port.setDataSBURoutingBehavior (this._rEntity, mode);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setVbusAccumulatedPower (int milliwatthours)
        {
            // milliwatthours is a signed int, so negative numbers are forwarded as well; nothing
            // here rejects them.
            aErr retVal = U.Port.setVbusAccumulatedPower (this._rEntity, milliwatthours);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr resetVbusAccumulatedPower ()
        {
            // This calls a native reset function of its own and passes only the entity, rather
            // than sending zero through setVbusAccumulatedPower.
            aErr retVal = U.Port.resetVbusAccumulatedPower (this._rEntity);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setVconnAccumulatedPower (int milliwatthours)
        {
            aErr retVal = U.Port.setVconnAccumulatedPower (this._rEntity, milliwatthours);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr resetVconnAccumulatedPower ()
        {
            // This is a separate native reset call, parallel to the Vbus one, and needs no value.
            aErr retVal = U.Port.resetVconnAccumulatedPower (this._rEntity);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setHSBoost (byte boost)
        {
            aErr retVal = U.Port.setHSBoost (this._rEntity, boost);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setCC1AccumulatedPower (int milliwatthours)
        {
            // CC1 and CC2 accumulated power each have a dedicated setter taking a signed int, so
            // there is no combined CC form.
            aErr retVal = U.Port.setCC1AccumulatedPower (this._rEntity, milliwatthours);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setCC2AccumulatedPower (int milliwatthours)
        {
            aErr retVal = U.Port.setCC2AccumulatedPower (this._rEntity, milliwatthours);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setHSDataProtocol (byte protocol)
        {
            // HS, SS and SBU each get their own protocol setter, and the byte is passed through
            // unchanged.
            aErr retVal = U.Port.setHSDataProtocol (this._rEntity, protocol);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setSSDataProtocol (byte protocol)
        {
            aErr retVal = U.Port.setSSDataProtocol (this._rEntity, protocol);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setSBUDataProtocol (byte protocol)
        {
            aErr retVal = U.Port.setSBUDataProtocol (this._rEntity, protocol);
            GC.KeepAlive (this);
            return retVal;
        }
        /////////////////////////////
        // Private methods
        private void DisposeManagedResources ()
        {
            // Managed cleanup consists only of the native cleanup, so Dispose(true) also frees an
            // owned entity.
            this.DisposeNativeResources ();
        }

        /// <summary>
        /// Frees the native entity only if this wrapper owns it, and only once.
        /// </summary>
        private unsafe void DisposeNativeResources ()
        {
            // For a borrowed wrapper _pEntity is null at this point, so the device's entity behind
            // _rEntity never reaches Delete.
            NativeHeap.Delete (this._pEntity);
            // With the field cleared, a second dispose passes null to Delete rather than the
            // address already freed.
            this._pEntity = null;
        }
        /////////////////////////////
        // Protected methods
        [ System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing true, managed resources and an owned native entity are released; the
            // false path is the finalizer path of the dispose pattern, where only native resources
            // are touched. In both paths the base Dispose sits in a finally block, so base cleanup
            // still runs if the derived cleanup throws. The attribute on this method lets those
            // finally blocks also run for corrupted-state exceptions, such as access violations
            // raised from native code.
            if (disposing)
            {
                try
                {
                    this.DisposeManagedResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    this.DisposeNativeResources();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
