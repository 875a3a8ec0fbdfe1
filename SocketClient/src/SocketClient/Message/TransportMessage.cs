/*
 * Wraps an arbitrary content object together with an optional string Id.
 */
using System;

namespace SocketClient.Message
{
    public class TransportMessage
    {
        /// <summary>
        /// Leaves Content null; the other constructors throw on a null content.
        /// </summary>
        public TransportMessage()
        {
        }

        public TransportMessage(object content)
        {
            Content = content ?? throw new ArgumentNullException(nameof(content));
        }

        public TransportMessage(string id, object content)
        {
            // Only this overload sets Id; the others leave it null.
            Id = id;
            Content = content ?? throw new ArgumentNullException(nameof(content));
        }

        public TransportMessage(object content, string fullName)
        {
            Content = content ?? throw new ArgumentNullException(nameof(content));
        }

        public string Id { get; set; }

        public object Content { get; set; }
    }
}
