/*
 * Wraps one native I2C entity and exposes pull-up and speed settings. An instance built by the
 * public constructor owns its native allocation, while one built internally refers to a
 * device-owned entity and owns nothing; every call uses _rEntity in both cases. After init binds
 * it to a module and index, each setter returns the native error converted to aErr.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    public unsafe partial class I2CClass : EntityClass
    {
        private Jalrevan.BrainStem.I2CClass* _pEntity;
        private Jalrevan.BrainStem.I2CClass* _rEntity;

        /// <summary>
        /// Owns a new native entity, to be bound with init.
        /// </summary>
        public I2CClass()
        {
            this._pEntity = NativeHeap.New<Jalrevan.BrainStem.I2CClass>();
            this._rEntity = this._pEntity;
        }
        /// <summary>
        /// Refers to an entity inside a device's native object, which the device owns.
        /// </summary>
        internal I2CClass(Jalrevan.BrainStem.I2CClass* entity)
        {
            this._rEntity = entity;
        }

        public void init(ModuleClass module, Byte index)
        {
            Jalrevan.BrainStem.I2CClass* rPtr = this._rEntity;
            Jalrevan.BrainStem.Module* pModule = module.getModule();
            Module1.i2cInit(rPtr, pModule, index);
            // Called after the native binding, with the constant 8 added to the module and index.
            init(module, 8, index);
        }
        public aErr setPullup(Byte enable)
        {
            // The enable flag is a byte, not a bool, and is passed to the native call unchanged.
            global::aErr result = Module1.i2cSetPullup(this._rEntity, enable);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setSpeed(Byte speed)
        {
            global::aErr result = Module1.i2cSetSpeed(this._rEntity, speed);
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
            // Setting the field to null right after the release means Dispose can run twice
            // without passing the same freed address twice.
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
