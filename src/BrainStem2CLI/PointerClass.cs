/*
 * Wraps one native pointer entity. Its calls set an offset and mode, choose a transfer store,
 * start transfers to or from that store, and write values one, two or four bytes wide. An owning
 * instance allocates its native entity and frees it on Dispose, while a borrowing instance refers
 * to a device-owned one. init binds the entity to a module and index, after which each call
 * forwards to Module1 and returns the converted aErr.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    public unsafe partial class PointerClass : EntityClass
    {
        private Jalrevan.BrainStem.PointerClass* _pEntity;
        /// <summary>
        /// Every native call, including init, acts through this pointer, whichever constructor set
        /// it.
        /// </summary>
        private Jalrevan.BrainStem.PointerClass* _rEntity;

        /// <summary>
        /// Owns a new native entity, to be bound with init.
        /// </summary>
        public PointerClass()
        {
            this._pEntity = NativeHeap.New<Jalrevan.BrainStem.PointerClass>();
            this._rEntity = this._pEntity;
        }
        /// <summary>
        /// Refers to an entity inside a device's native object, which the device owns.
        /// </summary>
        internal PointerClass(Jalrevan.BrainStem.PointerClass* entity)
        {
            this._rEntity = entity;
        }

        public void init(ModuleClass module, Byte index)
        {
            Jalrevan.BrainStem.PointerClass* rPtr = this._rEntity;
            Jalrevan.BrainStem.Module* pModule = module.getModule();
            Module1.pointerInit(rPtr, pModule, index);
            // The inherited init receives the constant 7 after the native binding, with the same
            // module and index.
            init(module, 7, index);
        }

        public aErr setOffset(UInt16 offset)
        {
            // The offset is a UInt16, so it spans 0 to 65535.
            global::aErr result = Module1.pointerSetOffset(this._rEntity, offset);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setMode(Byte mode)
        {
            global::aErr result = Module1.pointerSetMode(this._rEntity, mode);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setTransferStore(Byte handle)
        {
            global::aErr result = Module1.pointerSetTransferStore(this._rEntity, handle);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr initiateTransferToStore(Byte transferLength)
        {
            // The transfer length is a single byte, so at most 255 can be requested in one call.
            global::aErr result = Module1.pointerInitiateTransferToStore(this._rEntity, transferLength);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr initiateTransferFromStore(Byte transferLength)
        {
            global::aErr result = Module1.pointerInitiateTransferFromStore(this._rEntity, transferLength);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setChar(Byte value)
        {
            // setChar, setShort and setInt differ only in width: 8, 16 and 32 unsigned bits. For
            // example, 300 fits setShort but not setChar.
            global::aErr result = Module1.pointerSetChar(this._rEntity, value);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setShort(UInt16 value)
        {
            global::aErr result = Module1.pointerSetShort(this._rEntity, value);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setInt(UInt32 value)
        {
            global::aErr result = Module1.pointerSetInt(this._rEntity, value);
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
            // base.Dispose is in finally in both branches, so base cleanup runs even if freeing
            // the owned entity throws.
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
