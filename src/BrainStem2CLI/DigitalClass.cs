/*
 * Controls one native digital entity by forwarding configuration, state and value settings to
 * Module1 functions. The constructor used decides ownership: the parameterless one allocates an
 * entity this wrapper later frees, while the internal one borrows a device-owned entity and leaves
 * _pEntity null. init binds the entity to a module and index, and Dispose releases only what the
 * wrapper allocated.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    public unsafe partial class DigitalClass : EntityClass
    {
        /// <summary>
        /// Set to null after release, so a later Dispose call does not pass the freed address
        /// again.
        /// </summary>
        private Jalrevan.BrainStem.DigitalClass* _pEntity;
        private Jalrevan.BrainStem.DigitalClass* _rEntity;

        /// <summary>
        /// Owns a new native entity, to be bound with init.
        /// </summary>
        public DigitalClass()
        {
            this._pEntity = NativeHeap.New<Jalrevan.BrainStem.DigitalClass>();
            this._rEntity = this._pEntity;
        }
        /// <summary>
        /// Refers to an entity inside a device's native object, which the device owns.
        /// </summary>
        internal DigitalClass(Jalrevan.BrainStem.DigitalClass* entity)
        {
            this._rEntity = entity;
        }

        public void init(ModuleClass module, Byte index)
        {
            Jalrevan.BrainStem.DigitalClass* rPtr = this._rEntity;
            Jalrevan.BrainStem.Module* pModule = module.getModule();
            Module1.digitalInit(rPtr, pModule, index);
            // Passes the constant 31 with the module and index to the inherited init, after the
            // native binding.
            init(module, 31, index);
        }
        public aErr setConfiguration(Byte configuration)
        {
            global::aErr result = Module1.digitalSetConfiguration(this._rEntity, configuration);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setState(Byte state)
        {
            // setState takes a single byte, while setStateAll below takes a UInt32 and so can
            // carry up to 32 bits in one call.
            global::aErr result = Module1.digitalSetState(this._rEntity, state);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setStateAll(UInt32 state)
        {
            global::aErr result = Module1.digitalSetStateAll(this._rEntity, state);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setValue(Byte value)
        {
            global::aErr result = Module1.digitalSetValue(this._rEntity, value);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setLinkChannel(Byte linkChannel)
        {
            global::aErr result = Module1.digitalSetLinkChannel(this._rEntity, linkChannel);
            GC.KeepAlive(this);
            return (aErr)result;
        }

        /// <summary>
        /// The explicit-dispose path reuses finalize, so both disposal paths free the entity the
        /// same way.
        /// </summary>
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
            // base.Dispose sits in finally, so base cleanup still happens if freeing the native
            // entity throws.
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
