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
