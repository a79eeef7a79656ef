/*
 * Lists downstream devices by asking native code for an array of device records and wrapping each
 * record in a DeviceNode. The native array stays in _devList until the next update or Dispose
 * frees it. The constructor runs update at once and stores its error in lastError.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    public unsafe partial class PortMapping : IDisposable
    {
        public DeviceNode[] deviceList;
        public aErr lastError;

        private global::DeviceNode* _devList;
        private UInt32 _numDevices;
        private static UInt32 _MAX_LIST_LENGTH = 128;

        public PortMapping()
        {
            lastError = aErr.aErrNone;
            _devList = null;
            _numDevices = 0;
            lastError = update();
        }

        /// <summary>
        /// Frees the previous native list, then asks for at most _MAX_LIST_LENGTH records and
        /// builds deviceList from them.
        /// </summary>
        public aErr update()
        {
            global::DeviceNode* pDevList = null;
            UInt32 numDevices = 0;

            // Frees the array from any previous call first; without this, each refresh would drop
            // the last native array without releasing it.
            delete();
            global::aErr result = Module1.getDownstreamDevices(&pDevList, _MAX_LIST_LENGTH, &numDevices);
            _devList = pDevList;
            _numDevices = numDevices;

            deviceList = new DeviceNode[_numDevices];
            for (UInt32 i = 0; i < _numDevices; i++)
            {
                // _devList + i steps by whole native records, so with three devices the wrappers
                // read _devList, _devList + 1 and _devList + 2. Each DeviceNode copies its public
                // fields when it is constructed.
                deviceList[i] = new DeviceNode(_devList + i);
            }
            return (aErr)result;
        }

        private void delete()
        {
            global::DeviceNode* pDevList = _devList;

            if (pDevList != null)
            {
                Module1.freeArrayMemory(pDevList);
                _devList = null;
            }
        }

        private void finalize()
        {
        }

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

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
