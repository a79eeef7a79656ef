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
        /// Binds this wrapper to one HDBaseT link. The entity code 41 must match the native type.
        /// </summary>
        public void init(ModuleClass module, Byte index)
        {
            Jalrevan.BrainStem.HDBaseTClass* rPtr = this._rEntity;
            Jalrevan.BrainStem.Module* pModule = module.getModule();
            Module1.hDBaseTInit(rPtr, pModule, index);
            init(module, 41, index);
        }
        public aErr setLinkRole(Byte role)
        {
            global::aErr result = Module1.hDBaseTSetLinkRole(this._rEntity, role);
            // Stops collection of this object until the native call has returned.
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
                    // Base cleanup still runs in finally if delete() throws.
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
