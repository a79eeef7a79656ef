using System;
using System.Runtime.InteropServices;

namespace Jalrevan.BrainStem2CLI
{
    /// <summary>
    /// Base of every entity wrapper. It records the module, entity type and index that the
    /// wrapper was bound to, and runs the dispose pattern that each wrapper overrides.
    /// </summary>
    public class EntityClass : IDisposable
    {
        private ModuleClass _module;
        private Byte _command;
        private Byte _index;

        protected void init(ModuleClass module, Byte command, Byte index)
        {
            _module = module;
            _command = command;
            _index = index;
        }

        ~EntityClass()
        {
            Dispose(false);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
