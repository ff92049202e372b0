// Stand-in for Photon's chat server, in-process: keeps each channel's messages while the process lives (until Engine.Reset).
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.Photon.Chat
{
    internal static class PhotonChatServer
    {
        private class Channel
        {
            public readonly List<string> senders = new List<string>();
            public readonly List<object> messages = new List<object>();
            public readonly List<ChatClient> subscribers = new List<ChatClient>();
        }

        private static readonly Dictionary<string, Channel> m_channels = new Dictionary<string, Channel>();
        private static bool m_hooked;

        private static Channel Get(string name)
        {
            if (!m_hooked) { m_hooked = true; Engine.onReset += Reset; }
            Channel channel;
            if (!m_channels.TryGetValue(name, out channel)) m_channels[name] = channel = new Channel();
            return channel;
        }

        // Registers the client and hands back the channel's last `history` messages (all of them when negative).
        internal static void Subscribe(ChatClient client, string name, int history, out string[] senders, out object[] messages)
        {
            Channel channel = Get(name);
            if (!channel.subscribers.Contains(client)) channel.subscribers.Add(client);
            int count = history < 0 ? channel.messages.Count : System.Math.Min(history, channel.messages.Count);
            int start = channel.messages.Count - count;
            senders = channel.senders.GetRange(start, count).ToArray();
            messages = channel.messages.GetRange(start, count).ToArray();
        }

        // Keeps the message and sends it to every subscriber, the sender included; false when the sender is not subscribed.
        internal static bool Publish(ChatClient sender, string name, object message)
        {
            Channel channel = Get(name);
            if (!channel.subscribers.Contains(sender)) return false;
            channel.senders.Add(sender.UserId);
            channel.messages.Add(message);
            foreach (ChatClient client in channel.subscribers.ToArray()) client.Receive(name, sender.UserId, message);
            return true;
        }

        internal static void Unsubscribe(ChatClient client)
        {
            foreach (Channel channel in m_channels.Values) channel.subscribers.Remove(client);
        }

        private static void Reset()
        {
            Engine.onReset -= Reset;
            m_hooked = false;
            m_channels.Clear();
        }
    }
}
