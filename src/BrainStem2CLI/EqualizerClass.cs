/*
 * Wraps one native equalizer entity with receiver and transmitter configuration calls. The wrapper
 * either owns a freshly allocated native entity or refers to one inside a device's native object,
 * and every call goes through _rEntity in both cases. init ties it to a module and index, the two
 * setters forward to Module1 and return an aErr, and Dispose frees only an owned allocation.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    public unsafe partial class EqualizerClass : EntityClass
    {
        private Jalrevan.BrainStem.EqualizerClass* _pEntity;
        private Jalrevan.BrainStem.EqualizerClass* _rEntity;

        /// <summary>
        /// Owns a new native entity, to be bound with init.
        /// </summary>
        public EqualizerClass()
        {
            this._pEntity = NativeHeap.New<Jalrevan.BrainStem.EqualizerClass>();
            this._rEntity = this._pEntity;
        }
        /// <summary>
        /// Refers to an entity inside a device's native object, which the device owns.
        /// </summary>
        internal EqualizerClass(Jalrevan.BrainStem.EqualizerClass* entity)
        {
            this._rEntity = entity;
        }

        public void init(ModuleClass module, Byte index)
        {
            Jalrevan.BrainStem.EqualizerClass* rPtr = this._rEntity;
            Jalrevan.BrainStem.Module* pModule = module.getModule();
            // The module must not be null: getModule is called on it first, so a null module
            // throws before the native entity is touched. The inherited init then receives the
            // constant 15.
            Module1.equalizerInit(rPtr, pModule, index);
            init(module, 15, index);
        }
        public aErr setReceiverConfig(Byte channel, Byte config)
        {
            // Receiver settings take a channel byte as well as the config; the transmitter setter
            // below has no channel argument.
            global::aErr result = Module1.equalizerSetReceiverConfig(this._rEntity, channel, config);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setTransmitterConfig(Byte config)
        {
            global::aErr result = Module1.equalizerSetTransmitterConfig(this._rEntity, config);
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
