// Stand-in for com.ootii.Messages (MessageDispatcher, IMessage): listeners by message type; a message with
// no delay is delivered at once, a delayed one on the frame loop. Not the library: written from the calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.ootii.Messages
{
    public delegate void MessageHandler(IMessage rMessage);

    public interface IMessage
    {
        object Sender { get; set; }
        object Data { get; set; }
        string Type { get; set; }
    }

    public class Message : IMessage
    {
        public object Sender { get; set; }
        public object Data { get; set; }
        public string Type { get; set; }
    }

    public static class MessageDispatcher
    {
        static readonly Dictionary<string, List<MessageHandler>> listeners = new Dictionary<string, List<MessageHandler>>();

        internal static void Clear() { listeners.Clear(); }

        public static void AddListener(string type, MessageHandler handler)
        {
            if (!listeners.TryGetValue(type, out var list)) listeners[type] = list = new List<MessageHandler>();
            list.Add(handler);
        }

        public static void RemoveListener(string type, MessageHandler handler)
        {
            if (listeners.TryGetValue(type, out var list)) list.Remove(handler);
        }

        public static void SendMessage(string type, float delay = 0f) { SendMessage(null, type, null, delay); }

        public static void SendMessage(object sender, string type, object data, float delay)
        {
            var message = new Message { Sender = sender, Type = type, Data = data };
            if (delay > 0) LeanTween.delayedCall(delay, () => Deliver(message));
            else Deliver(message);
        }

        static void Deliver(IMessage message)
        {
            if (!listeners.TryGetValue(message.Type, out var list)) return;
            // A listener may add or remove listeners while the message is delivered.
            foreach (var handler in list.ToList()) handler(message);
        }
    }
}
