using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    /// <summary>
    /// Managed copy of one native device record, taken field by field at fixed byte offsets when
    /// the object is built.
    /// </summary>
    public unsafe class DeviceNode : IDisposable
    {
        #region Public Properties

        public UInt32 hubSerialNumber;
        public UInt32 hubPort;
        public UInt16 idVendor;
        public UInt16 idProduct;
        public PORT_SPEED speed;
        public string productName;
        public string serialNumber;
        public string manufacturer;

        #endregion

        private global::DeviceNode* _node;

        #region Constructors
        /// <summary>
        /// The offsets must match the native record layout. The strings sit 255 bytes apart (16,
        /// 271, 526), so each must be NUL-terminated within its slot.
        /// </summary>
        public unsafe DeviceNode(global::DeviceNode* node)
        {
            hubSerialNumber = (UInt32)(*(int*)node);
            // Only one byte is read for the port, so a port value above 255 cannot come through.
            hubPort = *(Byte*)((IntPtr)node + 4);
            idVendor = *(UInt16*)((IntPtr)node + 6);
            idProduct = *(UInt16*)((IntPtr)node + 8);
            // Offset 12 rather than 10 leaves two bytes of padding after the product ID, so the
            // speed int stays 4-byte aligned.
            speed = (PORT_SPEED)(*(int*)((IntPtr)node + 12));
            productName = new string((sbyte*)((IntPtr)node+16));
            serialNumber = new string((sbyte*)((IntPtr)node+271));
            manufacturer = new string((sbyte*)((IntPtr)node+526));

            // The pointer is only kept. This class never frees it, because the memory belongs to
            // the list that created the node.
            _node = node;
        }
        #endregion
        #region Disposers

        private void delete()
        {
        }

        private void finalize()
        {
        }


        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly
        /// or indirectly by a user's code. Managed and unmanaged resources
        /// can be disposed.
        /// If disposing equals false, the method has been called by the
        /// runtime from inside the finalizer and you should not reference
        /// other objects. Only unmanaged resources can be disposed.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                delete();
            }
            else
            {
                finalize();
            }
        }
        /// <summary>
        /// Call all objects dispose methods to clean up unmanaged
        /// objects not handled by the native heap manager.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) must run before SuppressFinalize, so cleanup has happened by the time
            // the finalizer is cancelled.
            Dispose(true);
            GC.SuppressFinalize(this);
            // Keeps the object alive until cleanup returns, so the finalizer cannot run while
            // Dispose is still working.
            GC.KeepAlive(this);
        }


        #endregion
    }
}
