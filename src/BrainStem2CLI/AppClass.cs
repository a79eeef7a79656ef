using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    public unsafe partial class AppClass : EntityClass
    {
        private Jalrevan.BrainStem.AppClass* _pEntity;
        private Jalrevan.BrainStem.AppClass* _rEntity;

        /// <summary>
        /// Owns a new native entity, to be bound with init.
        /// </summary>
        public AppClass()
        {
            this._pEntity = NativeHeap.New<Jalrevan.BrainStem.AppClass>();
            this._rEntity = this._pEntity;
        }
        /// <summary>
        /// Refers to an entity inside a device's native object, which the device owns.
        /// </summary>
        internal AppClass(Jalrevan.BrainStem.AppClass* entity)
        {
            this._rEntity = entity;
        }

        /// <summary>
        /// Binds this wrapper to one app slot on the module. The entity code 5 must match the
        /// native app type.
        /// </summary>
        public void init(ModuleClass module, Byte index)
        {
            Jalrevan.BrainStem.AppClass* rPtr = this._rEntity;
            Jalrevan.BrainStem.Module* pModule = module.getModule();
            Module1.appInit(rPtr, pModule, index);
            // The base init runs after the native init, so both layers refer to the same module
            // and index.
            init(module, 5, index);
        }
        public aErr execute(UInt32 appParam)
        {
            global::aErr result = Module1.appExecute(this._rEntity, appParam);
            // Stops collection of this object, and so its native entity, until the native call has
            // returned.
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
            if (disposing)
            {
                try
                {
                    // delete() sits in try/finally so the base class always releases its own
                    // resources, even if this step throws.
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
