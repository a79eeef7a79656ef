/*
 * Declares an identical CppInlineNamespaceAttribute in six namespaces, and the wrapper files each
 * import one of them. The attribute applies only to assemblies and may appear several times. Its
 * constructor discards the string it receives.
 */
using Jalrevan.BrainStem2CLI;

namespace vc.cppcli.attributes.ao
{
    using System;

    /// <summary>
    /// AllowMultiple lets one assembly carry several instances, each with its own string.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    class CppInlineNamespaceAttribute : System.Attribute
    {
        /// <summary>
        /// The argument is not stored in a field. It remains only as the constructor argument
        /// recorded with each applied attribute.
        /// </summary>
        public CppInlineNamespaceAttribute (string ns)
        {
        }
    }
}

namespace vc.cppcli.attributes.aa
{
    using System;

    [AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    class CppInlineNamespaceAttribute : System.Attribute
    {
        public CppInlineNamespaceAttribute (string ns)
        {
        }
    }
}

namespace vc.cppcli.attributes.av
{
    using System;

    [AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    class CppInlineNamespaceAttribute : System.Attribute
    {
        public CppInlineNamespaceAttribute (string ns)
        {
        }
    }
}

namespace vc.cppcli.attributes.v
{
    using System;

    [AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    class CppInlineNamespaceAttribute : System.Attribute
    {
        public CppInlineNamespaceAttribute (string ns)
        {
        }
    }
}

namespace vc.cppcli.attributes.ai
{
    using System;

    [AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    class CppInlineNamespaceAttribute : System.Attribute
    {
        public CppInlineNamespaceAttribute (string ns)
        {
        }
    }
}

namespace vc.cppcli.attributes.bc
{
    using System;

    [AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    class CppInlineNamespaceAttribute : System.Attribute
    {
        public CppInlineNamespaceAttribute (string ns)
        {
        }
    }
}
