/*
 * Drives one native mux entity: enabling it, picking a channel, and setting its configuration,
 * split mode and data direction. Ownership follows the constructor used: _pEntity is non-null only
 * for an instance that allocated its own entity, and every call acts on _rEntity. init binds the
 * entity to a module and index, the setters then forward to Module1 and return the converted aErr,
 * and Dispose frees only an owned allocation.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    public unsafe partial class MuxClass : EntityClass
    {
        private Jalrevan.BrainStem.MuxClass* _pEntity;
        private Jalrevan.BrainStem.MuxClass* _rEntity;

        /// <summary>
        /// Owns a new native entity, to be bound with init.
        /// </summary>
        public MuxClass()
        {
            this._pEntity = NativeHeap.New<Jalrevan.BrainStem.MuxClass>();
            this._rEntity = this._pEntity;
        }
        /// <summary>
        /// Refers to an entity inside a device's native object, which the device owns.
        /// </summary>
        internal MuxClass(Jalrevan.BrainStem.MuxClass* entity)
        {
            this._rEntity = entity;
        }

        public void init(ModuleClass module, Byte index)
        {
            Jalrevan.BrainStem.MuxClass* rPtr = this._rEntity;
            Jalrevan.BrainStem.Module* pModule = module.getModule();
            Module1.muxInit(rPtr, pModule, index);
            // The constant 6 goes to the inherited init, together with the same module and index,
            // once the native binding is done.
            init(module, 6, index);
        }
        public aErr setEnable(Byte enable)
        {
            global::aErr result = Module1.muxSetEnable(this._rEntity, enable);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setChannel(Byte channel)
        {
            // The channel is a byte, so values run from 0 to 255, and no range check happens here
            // before the native call.
            global::aErr result = Module1.muxSetChannel(this._rEntity, channel);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setConfiguration(Int32 config)
        {
            // Configuration and split mode take signed Int32 values, unlike the byte-wide setters,
            // so negative numbers reach native code as they are.
            global::aErr result = Module1.muxSetConfiguration(this._rEntity, config);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setSplitMode(Int32 splitMode)
        {
            global::aErr result = Module1.muxSetSplitMode(this._rEntity, splitMode);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setDataDirection(Byte direction)
        {
            global::aErr result = Module1.muxSetDataDirection(this._rEntity, direction);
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
            // Disposing and finalizing free the same owned entity; the flag is only passed on to
            // the base class.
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
