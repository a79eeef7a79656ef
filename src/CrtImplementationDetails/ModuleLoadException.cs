/*
 * Defines exception types for module load failures. ModuleLoadExceptionHandlerException carries a
 * second, nested exception besides the inner one. It writes that nested exception into
 * serialization data under the key NestedException, reads it back in its serialization
 * constructor, and prints both exceptions in ToString.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace CrtImplementationDetails
{
    /// <summary>
    /// Inside this namespace the name Exception means this class, which is why the other types here
    /// spell out System.Exception.
    /// </summary>
    [Serializable]
    class Exception : System.Exception
    {
		protected Exception(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public Exception (String message, System.Exception innerException) : base(message, innerException) { }
        public Exception (String message) : base (message) { }
    }

    [Serializable]
    internal class ModuleLoadException : System.Exception
    {
        /// <summary>
        /// Fixed message text for the case where a second failure follows the first.
        /// </summary>
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public ModuleLoadException (String message, System.Exception innerException) : base(message, innerException) { }
        public ModuleLoadException (String message) : base (message) { }

    }

    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The key must match the one written in GetObjectData, or deserialization cannot find
            // the nested exception.
            this.NestedException = (System.Exception)info.GetValue ("NestedException", typeof(System.Exception));
        }

		public ModuleLoadExceptionHandlerException (string message, System.Exception innerException, System.Exception nestedException) : base (message, innerException)
		{
			this.NestedException = nestedException;
		}

        public System.Exception NestedException
        {
            get;
            set;
        }

        public override string ToString()
        {
            // A missing inner or nested exception becomes an empty string, so the format call
            // never receives null for these slots.
            string innerStr = (InnerException != null) ? InnerException.ToString() : "";
            string nestedStr = (NestedException != null) ? NestedException.ToString() : "";

            // Example: with Message null and no inner or nested exception, the result is a
            // newline, the type name, a colon and space, and an empty message. It then ends with
            // both marker blocks around empty bodies.
            return String.Format(formatString, GetType(), Message ?? "",
                                 innerStr, nestedStr);
        }
 
        [SecurityCritical]
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stores NestedException with its declared type, so the protected constructor can
            // restore it.
            info.AddValue("NestedException", NestedException, typeof(System.Exception));
        }
    }
}
