/*
 * Exception type for failed calls between terminals and servers, with the usual four constructors.
 * The message and inner-exception forms pass straight through to Exception.
 */
using System;

namespace CalraRel.Core.Common.ServicesException
{
    /// <summary>A call to another terminal or server could not be completed.</summary>
    [Serializable]
    public class CommunicateException : Exception
    {
        public CommunicateException()
        {
        }

        public CommunicateException(string message) : base(message)
        {
        }

        public CommunicateException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets binary serialization rebuild the exception, together with the Serializable mark on
        /// the class.
        /// </summary>
        protected CommunicateException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
