/*
 * Exposes setters for one native clock entity's date and time fields. The wrapper either allocates
 * its own native entity or refers to one owned by a device, and _rEntity names the entity every
 * call acts on. Callers run init to bind it to a module and index, then call the setters, each of
 * which passes its value straight to the matching Module1 function and returns the result as aErr.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    public unsafe partial class ClockClass : EntityClass
    {
        private Jalrevan.BrainStem.ClockClass* _pEntity;
        /// <summary>
        /// Used by init and every setter; the owning constructor copies it from _pEntity, so there
        /// both fields point at the same allocation.
        /// </summary>
        private Jalrevan.BrainStem.ClockClass* _rEntity;

        /// <summary>
        /// Owns a new native entity, to be bound with init.
        /// </summary>
        public ClockClass()
        {
            this._pEntity = NativeHeap.New<Jalrevan.BrainStem.ClockClass>();
            this._rEntity = this._pEntity;
        }
        /// <summary>
        /// Refers to an entity inside a device's native object, which the device owns.
        /// </summary>
        internal ClockClass(Jalrevan.BrainStem.ClockClass* entity)
        {
            this._rEntity = entity;
        }

        public void init(ModuleClass module, Byte index)
        {
            Jalrevan.BrainStem.ClockClass* rPtr = this._rEntity;
            Jalrevan.BrainStem.Module* pModule = module.getModule();
            // The native entity is bound before the inherited init runs, which receives the
            // constant 83 alongside the same module and index.
            Module1.clockInit(rPtr, pModule, index);
            init(module, 83, index);
        }
        public aErr setYear(UInt16 year)
        {
            // Year is the only UInt16 field here; month through second are single bytes, and there
            // is no range check on the managed side, so any value from 0 to 255 reaches native
            // code.
            global::aErr result = Module1.clockSetYear(this._rEntity, year);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setMonth(Byte month)
        {
            global::aErr result = Module1.clockSetMonth(this._rEntity, month);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setDay(Byte day)
        {
            global::aErr result = Module1.clockSetDay(this._rEntity, day);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setHour(Byte hour)
        {
            global::aErr result = Module1.clockSetHour(this._rEntity, hour);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setMinute(Byte minute)
        {
            global::aErr result = Module1.clockSetMinute(this._rEntity, minute);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setSecond(Byte second)
        {
            global::aErr result = Module1.clockSetSecond(this._rEntity, second);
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
            // Both branches free the same owned entity and differ only in the flag passed to the
            // base class; the finally blocks make sure the base runs even if freeing throws.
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
