/*
 * Lets managed code configure a native power delivery entity: every setter passes the entity
 * pointer and its arguments to the matching U.PowerDelivery function and returns that function's
 * aErr unchanged. The public constructor allocates and owns a native entity, while the internal
 * one borrows an entity from a device's native object; disposal frees only the owned pointer. Each
 * forwarding call ends with GC.KeepAlive, so finalization cannot release owned memory while native
 * code is using it.
 */
using System;
using System.Runtime.InteropServices;
namespace Jalrevan.BrainStem2CLI
{
    public partial class PowerDeliveryClass : EntityClass
    {
        /////////////////////////////
        // Instance variables
        private unsafe Jalrevan.BrainStem.PowerDeliveryClass* _pEntity;
        /// <summary>
        /// This is the pointer handed to each native call: the owned allocation when _pEntity is
        /// set, or the device's entity when _pEntity remains null.
        /// </summary>
        private unsafe Jalrevan.BrainStem.PowerDeliveryClass* _rEntity;
        /////////////////////////////
        // Constructors
        /// <summary>
        /// Owns a new native entity, to be bound with init.
        /// </summary>
        public unsafe PowerDeliveryClass ()
        {
            // Only this constructor assigns _pEntity, so only these wrappers free anything on
            // disposal.
            this._pEntity = NativeHeap.New<Jalrevan.BrainStem.PowerDeliveryClass> ();
            this._rEntity = this._pEntity;
        }

        /// <summary>
        /// Refers to an entity inside a device's native object, which the device owns.
        /// </summary>
        internal unsafe PowerDeliveryClass (Jalrevan.BrainStem.PowerDeliveryClass* entity)
        {
            // Without an owned pointer, disposal passes null to NativeHeap.Delete and leaves the
            // device's entity alone.
            this._rEntity = entity;
        }
        /////////////////////////////
        // Public methods
        public unsafe void init(ModuleClass module, byte index)
        {
            // The native binding uses the module's native pointer and the index; the base init
            // then stores the same module and index under the power delivery entity constant.
            U.PowerDelivery.init(this._rEntity, module.getModule(), index);
            this.init(module, Module.kBrainStemPowerDelivery, index);
        }

        public unsafe aErr setPowerDataObject (byte powerRole, byte ruleIndex, uint pdo)
        {
            // The power role and rule index select which entry pdo is written to, and all three
            // values reach the native call as given.
            aErr retVal = U.PowerDelivery.setPowerDataObject (this._rEntity, powerRole, ruleIndex, pdo);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr resetPowerDataObjectToDefault (byte powerRole, byte ruleIndex)
        {
            // This uses the same role and index pair as setPowerDataObject but sends no value,
            // restoring the entry through a separate native function.
            aErr retVal = U.PowerDelivery.resetPowerDataObjectToDefault (this._rEntity, powerRole, ruleIndex);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setPowerDataObjectEnabled (byte powerRole, byte ruleIndex, byte enabled)
        {
            // enabled is a raw byte, so the rule stays configured while only its enabled state is
            // sent.
            aErr retVal = U.PowerDelivery.setPowerDataObjectEnabled (this._rEntity, powerRole, ruleIndex, enabled);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setRequestDataObject (uint rdo)
        {
            // The uint rdo is forwarded whole, and this wrapper does no field packing or checking.
            aErr retVal = U.PowerDelivery.setRequestDataObject (this._rEntity, rdo);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setPowerRole (byte powerRole)
        {
            aErr retVal = U.PowerDelivery.setPowerRole (this._rEntity, powerRole);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setPowerRolePreferred (byte powerRole)
        {
            aErr retVal = U.PowerDelivery.setPowerRolePreferred (this._rEntity, powerRole);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr request (byte request)
        {
            // The request code is a byte forwarded unchanged, and the result comes back only as
            // aErr.
            aErr retVal = U.PowerDelivery.request (this._rEntity, request);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setOverride (uint overrides)
        {
            // The overrides value is passed as one uint, so any combining of values must happen
            // before this call.
            aErr retVal = U.PowerDelivery.setOverride (this._rEntity, overrides);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setProtocolRevisionMax (byte maxProtocolRevision)
        {
            aErr retVal = U.PowerDelivery.setProtocolRevisionMax (this._rEntity, maxProtocolRevision);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setFlagMode (byte flag, byte mode)
        {
            // flag selects the target and mode the setting, and the two are sent together in one
            // native call.
            aErr retVal = U.PowerDelivery.setFlagMode (this._rEntity, flag, mode);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setPeakCurrentConfiguration (byte configuration)
        {
            aErr retVal = U.PowerDelivery.setPeakCurrentConfiguration (this._rEntity, configuration);
            GC.KeepAlive (this);
            return retVal;
        }

        public unsafe aErr setFastRoleSwapCurrent (byte swapCurrent)
        {
            aErr retVal = U.PowerDelivery.setFastRoleSwapCurrent (this._rEntity, swapCurrent);
            GC.KeepAlive (this);
            return retVal;
        }
        /////////////////////////////
        // Private methods
        private void DisposeManagedResources ()
        {
            // Managed disposal is just the native cleanup, so an owned entity is freed on this
            // path as well.
            this.DisposeNativeResources ();
        }

        /// <summary>
        /// Frees the native entity only if this wrapper owns it, and only once.
        /// </summary>
        private unsafe void DisposeNativeResources ()
        {
            NativeHeap.Delete (this._pEntity);
            // With the pointer set to null, a repeated dispose hands Delete null instead of an
            // address already freed.
            this._pEntity = null;
        }
        /////////////////////////////
        // Protected methods
        [ System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The true branch comes from an explicit Dispose and the false branch from
            // finalization. Each branch calls base Dispose in a finally block, so base cleanup
            // runs even if releasing this wrapper's entity throws.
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
