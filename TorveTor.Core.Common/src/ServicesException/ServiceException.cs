using System;
using CyvaVel.Core.Logger;

namespace TorveTor.Core.Common.ServicesException
{
    /// <summary>
    /// Class ServiceException.
    /// </summary>
    public sealed class ServiceException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceException"/> class.
        /// </summary>
        public ServiceException()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ServiceException(string message) : base(message)
        {
            Message = message;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="e">The e.</param>
        public ServiceException(string message, Exception e) : base(message, e)
        {
            // When message is null or empty, the inner exception's message is used instead, so
            // Message is empty only if both are.
            Message = string.IsNullOrEmpty(message)?e.Message:message;
            Source = e.Source;

            // Only this constructor writes to the log; the other two create the exception
            // silently.
            Log.Write($"\r\n请求： {Source} + ！\r\n错误信息：{e.Message}",MessageType.Error,GetType(),this);
        }
        public int Code { get; set; }

        /// <summary>
        /// Hides Exception.Message with a settable property; code holding the object as Exception
        /// reads the base message instead.
        /// </summary>
        public new string Message { get; set; }
    }
}
