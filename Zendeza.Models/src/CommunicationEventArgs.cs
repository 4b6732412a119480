/*
 * Event data that reports whether a communication succeeded, defaulting to success, and can carry
 * another event's arguments.
 */
namespace Zendeza.Models
{
    public class CommunicationEventArgs : ZendezaEventArgs
    {
        public CommunicationEventArgs()
        {
            Success = true;
        }

        public CommunicationEventArgs(bool success)
        {
            Success = success;
        }

        public bool Success { get; private set; }

        public ZendezaEventArgs Event { get; set; }
    }
}
