// Stand-in for the ootii message dispatcher (com.ootii.Messages): listeners by message type, and
// messages that reach every listener of their type. The Android plugin stand-in sends its answers
// through it with their JSON as Data.
using System.Collections.Generic;

namespace com.ootii.Messages
{
    public interface IMessage
    {
        string Type { get; }
        object Data { get; }
    }

    public delegate void MessageHandler(IMessage rMessage);

    public static class MessageDispatcher
    {
        private class Message : IMessage
        {
            public string Type { get; set; }
            public object Data { get; set; }
        }

        private static readonly Dictionary<string, List<MessageHandler>> listeners = new Dictionary<string, List<MessageHandler>>();

        public static void AddListener(string rMessageType, MessageHandler rHandler)
        {
            List<MessageHandler> handlers;
            if (!listeners.TryGetValue(rMessageType, out handlers))
                listeners[rMessageType] = handlers = new List<MessageHandler>();
            handlers.Add(rHandler);
        }

        public static void RemoveListener(string rMessageType, MessageHandler rHandler)
        {
            List<MessageHandler> handlers;
            if (listeners.TryGetValue(rMessageType, out handlers))
                handlers.Remove(rHandler);
        }

        public static void SendMessage(string rType, float rDelay = 0f)
        {
            SendMessage(rType, null, rDelay);
        }

        /// <summary>Every sender here asks for no delay, so each message goes out at once.</summary>
        public static void SendMessage(string rType, object rData, float rDelay)
        {
            List<MessageHandler> handlers;
            if (!listeners.TryGetValue(rType, out handlers))
                return;
            Message message = new Message { Type = rType, Data = rData };
            foreach (MessageHandler handler in handlers.ToArray())
                handler(message);
        }
    }
}
