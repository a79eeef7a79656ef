/*
 * Wraps one native analog entity for managed callers. Each instance holds two pointers. _pEntity
 * is set only by the public constructor and marks memory this wrapper allocated and must free.
 * _rEntity is the pointer every call uses, either that same allocation or one borrowed from a
 * device's native object. After init binds the entity to a module and index, each setter forwards
 * its argument to a Module1 function and returns the converted error code, and Dispose releases
 * only the owned allocation.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    public unsafe partial class AnalogClass : EntityClass
    {
        /// <summary>
        /// Left at its default null by the borrowing constructor, so an instance that borrows has
        /// nothing of its own to hand to NativeHeap.Delete.
        /// </summary>
        private Jalrevan.BrainStem.AnalogClass* _pEntity;
        /// <summary>
        /// Target of every native call; disposal never passes this field on, since it may point
        /// into memory the device owns.
        /// </summary>
        private Jalrevan.BrainStem.AnalogClass* _rEntity;

        /// <summary>
        /// Owns a new native entity, to be bound with init.
        /// </summary>
        public AnalogClass()
        {
            this._pEntity = NativeHeap.New<Jalrevan.BrainStem.AnalogClass>();
            this._rEntity = this._pEntity;
        }
        /// <summary>
        /// Refers to an entity inside a device's native object, which the device owns.
        /// </summary>
        internal AnalogClass(Jalrevan.BrainStem.AnalogClass* entity)
        {
            this._rEntity = entity;
        }

        /// <summary>
        /// Requires a non-null module, because getModule is called on it before any native call.
        /// The native binding happens first, then the inherited init receives the same module and
        /// index plus the constant 30.
        /// </summary>
        public void init(ModuleClass module, Byte index)
        {
            Jalrevan.BrainStem.AnalogClass* rPtr = this._rEntity;
            Jalrevan.BrainStem.Module* pModule = module.getModule();
            Module1.analogInit(rPtr, pModule, index);
            init(module, 30, index);
        }
        public aErr setValue(UInt16 value)
        {
            // GC.KeepAlive after the call keeps this wrapper reachable until the native call
            // returns, so cleanup of the owned entity cannot run while _rEntity is still in use.
            global::aErr result = Module1.analogSetValue(this._rEntity, value);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setVoltage(Int32 microvolts)
        {
            // Microvolts travel as a signed Int32, so negative values pass through unchanged; a
            // value of 1500000 microvolts stands for 1.5 V.
            global::aErr result = Module1.analogSetVoltage(this._rEntity, microvolts);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setRange(Byte range)
        {
            global::aErr result = Module1.analogSetRange(this._rEntity, range);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setEnable(Byte enable)
        {
            global::aErr result = Module1.analogSetEnable(this._rEntity, enable);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setConfiguration(Byte configuration)
        {
            global::aErr result = Module1.analogSetConfiguration(this._rEntity, configuration);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setBulkCaptureSampleRate(UInt32 value)
        {
            global::aErr result = Module1.analogSetBulkCaptureSampleRate(this._rEntity, value);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setBulkCaptureNumberOfSamples(UInt32 value)
        {
            global::aErr result = Module1.analogSetBulkCaptureNumberOfSamples(this._rEntity, value);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr initiateBulkCapture()
        {
            global::aErr result = Module1.analogInitiateBulkCapture(this._rEntity);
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
