using System;

namespace Jalrevan.BrainStem2CLI
{
    /// <summary>
    /// View of the native module that sits at offset 0 of every device object.
    /// </summary>
    public unsafe class ModuleClass
    {
        private Jalrevan.BrainStem.Module* _module;

        internal ModuleClass(Jalrevan.BrainStem.Module* module)
        {
            _module = module;
        }

        internal Jalrevan.BrainStem.Module* getModule()
        {
            return _module;
        }

        /// <summary>
        /// Connects the module over the link that spec describes.
        /// </summary>
        public aErr connectFromSpec(m_linkSpec spec)
        {
            global::aErr result = Module1.connectFromSpec(_module, &spec);
            GC.KeepAlive(this);
            return (aErr)result;
        }
    }
}
