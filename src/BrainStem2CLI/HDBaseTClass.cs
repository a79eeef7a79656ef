/*
 * Wraps one native HDBaseT entity and exposes a single setter for its link role. The wrapper
 * either allocates and owns its native entity or refers to one the device owns. init binds it to a
 * module and index, setLinkRole forwards the role byte to Module1 and returns the converted error,
 * and Dispose frees only an owned allocation.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    public unsafe partial class HDBaseTClass : EntityClass
    {
        private Jalrevan.BrainStem.HDBaseTClass* _pEntity;
        private Jalrevan.BrainStem.HDBaseTClass* _rEntity;

        /// <summary>
        /// Owns a new native entity, to be bound with init.
        /// </summary>
        public HDBaseTClass()
        {
            this._pEntity = NativeHeap.New<Jalrevan.BrainStem.HDBaseTClass>();
            this._rEntity = this._pEntity;
        }
        /// <summary>
        /// Refers to an entity inside a device's native object, which the device owns.
        /// </summary>
        internal HDBaseTClass(Jalrevan.BrainStem.HDBaseTClass* entity)
        {
            this._rEntity = entity;
        }

        public void init(ModuleClass module, Byte index)
        {
            Jalrevan.BrainStem.HDBaseTClass* rPtr = this._rEntity;
            Jalrevan.BrainStem.Module* pModule = module.getModule();
            Module1.hDBaseTInit(rPtr, pModule, index);
            // The inherited init receives the constant 41 after the native entity has been bound.
            init(module, 41, index);
        }
        public aErr setLinkRole(Byte role)
        {
            // KeepAlive keeps this wrapper reachable for the whole native call, so releasing the
            // owned entity cannot overlap with it.
            global::aErr result = Module1.hDBaseTSetLinkRole(this._rEntity, role);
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
            // The finally blocks make sure the base Dispose runs even when freeing the entity
            // throws.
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
