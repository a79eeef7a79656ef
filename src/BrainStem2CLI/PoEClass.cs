/*
 * Wraps one native PoE entity with setters for pair enabling, power mode, per-pair sourcing class
 * and accumulated power totals. The wrapper either owns a native allocation that it frees on
 * Dispose or refers to an entity inside a device's native object, which it does not pass to
 * NativeHeap.Delete. _rEntity carries every call. init binds the entity to a module and index, and
 * each setter forwards to Module1 and returns aErr.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    public unsafe partial class PoEClass : EntityClass
    {
        private Jalrevan.BrainStem.PoEClass* _pEntity;
        private Jalrevan.BrainStem.PoEClass* _rEntity;

        /// <summary>
        /// Owns a new native entity, to be bound with init.
        /// </summary>
        public PoEClass()
        {
            this._pEntity = NativeHeap.New<Jalrevan.BrainStem.PoEClass>();
            this._rEntity = this._pEntity;
        }
        /// <summary>
        /// Refers to an entity inside a device's native object, which the device owns.
        /// </summary>
        internal PoEClass(Jalrevan.BrainStem.PoEClass* entity)
        {
            this._rEntity = entity;
        }

        public void init(ModuleClass module, Byte index)
        {
            Jalrevan.BrainStem.PoEClass* rPtr = this._rEntity;
            Jalrevan.BrainStem.Module* pModule = module.getModule();
            Module1.poeInit(rPtr, pModule, index);
            // Binding comes first; the inherited init then receives the constant 40 with the same
            // module and index.
            init(module, 40, index);
        }
        public aErr setPairEnabled(Byte pair, Byte enable)
        {
            // Per-pair setters take the pair byte first and the value second, matching the
            // argument order of the native call.
            global::aErr result = Module1.poeSetPairEnabled(this._rEntity, pair, enable);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setPowerMode(Byte value)
        {
            global::aErr result = Module1.poeSetPowerMode(this._rEntity, value);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setPairSourcingClass(Byte pair, Byte value)
        {
            global::aErr result = Module1.poeSetPairSourcingClass(this._rEntity, pair, value);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setPairAccumulatedPower(Byte pair, Int32 power)
        {
            // Power values are signed Int32, so a negative accumulated power passes through
            // unchanged; no limit is checked here.
            global::aErr result = Module1.poeSetPairAccumulatedPower(this._rEntity, pair, power);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setTotalAccumulatedPower(Int32 power)
        {
            global::aErr result = Module1.poeSetTotalAccumulatedPower(this._rEntity, power);
            GC.KeepAlive(this);
            return (aErr)result;
        }

        private void delete()
        {
            finalize();
        }
        /// <summary>
        /// Frees the native entity only if this wrapper owns it, and only once.
        /// </summary>
        private void finalize()
        {
            NativeHeap.Delete(this._pEntity);
            this._pEntity = null;
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both paths free the same owned entity; the finally blocks keep base disposal running
            // even if that release throws.
            if (disposing)
            {
                try
                {
                    delete();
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
                    finalize();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
