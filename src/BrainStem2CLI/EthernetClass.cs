/*
 * Configures one native Ethernet entity by enabling it, choosing the address style and setting a
 * port for a given service. Each instance holds an owning pointer, non-null only for instances
 * created by the public constructor, and a reference pointer that every call uses. After init
 * binds the entity to a module and index, each setter passes its arguments to Module1 and returns
 * the converted aErr. Dispose frees only what this wrapper allocated.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    public unsafe partial class EthernetClass : EntityClass
    {
        private Jalrevan.BrainStem.EthernetClass* _pEntity;
        private Jalrevan.BrainStem.EthernetClass* _rEntity;

        /// <summary>
        /// Owns a new native entity, to be bound with init.
        /// </summary>
        public EthernetClass()
        {
            this._pEntity = NativeHeap.New<Jalrevan.BrainStem.EthernetClass>();
            this._rEntity = this._pEntity;
        }
        /// <summary>
        /// Refers to an entity inside a device's native object, which the device owns.
        /// </summary>
        internal EthernetClass(Jalrevan.BrainStem.EthernetClass* entity)
        {
            this._rEntity = entity;
        }

        public void init(ModuleClass module, Byte index)
        {
            Jalrevan.BrainStem.EthernetClass* rPtr = this._rEntity;
            Jalrevan.BrainStem.Module* pModule = module.getModule();
            Module1.ethernetInit(rPtr, pModule, index);
            // Runs after the native binding and hands the inherited init the constant 39 with the
            // same module and index.
            init(module, 39, index);
        }
        public aErr setEnabled(Byte enabled)
        {
            global::aErr result = Module1.ethernetSetEnabled(this._rEntity, enabled);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setNetworkConfiguration(Byte addressStyle)
        {
            global::aErr result = Module1.ethernetSetNetworkConfiguration(this._rEntity, addressStyle);
            GC.KeepAlive(this);
            return (aErr)result;
        }
        public aErr setInterfacePort(Byte service, UInt16 port)
        {
            // The port is a UInt16, so values from 0 to 65535 fit; the service byte is passed
            // alongside it unchanged.
            global::aErr result = Module1.ethernetSetInterfacePort(this._rEntity, service, port);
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
            // Only _pEntity is passed here, never _rEntity, so a borrowed entity's pointer never
            // reaches NativeHeap.Delete.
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
