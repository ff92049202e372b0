// Stand-in for the Photon Chat client (ExitGames.Client.Photon.Chat) talking to PhotonChatServer; the listener hears only inside Service().
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
    public enum ChatState
    {
        Uninitialized, ConnectingToNameServer, ConnectedToNameServer, Authenticating, Authenticated,
        DisconnectingFromNameServer, ConnectingToFrontEnd, ConnectedToFrontEnd, DisconnectingFromFrontEnd,
        Disconnecting, Disconnected
    }

    public static class ChatUserStatus
    {
        public const int Offline = 0, Invisible = 1, Online = 2, Away = 3, DND = 4, LFG = 5, Playing = 6;
    }

    public class AuthenticationValues
    {
        public string UserId { get; set; }
        public AuthenticationValues() { }
        public AuthenticationValues(string userId) { UserId = userId; }
    }

    public interface IChatClientListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnDisconnected();
        void OnConnected();
        void OnChatStateChange(ChatState state);
        void OnGetMessages(string channelName, string[] senders, object[] messages);
        void OnPrivateMessage(string sender, object message, string channelName);
        void OnSubscribed(string[] channels, bool[] results);
        void OnUnsubscribed(string[] channels);
        void OnStatusUpdate(string user, int status, bool gotMessage, object message);
    }

    public class ChatChannel
    {
        public readonly string Name;
        public readonly List<object> Messages = new List<object>();
        public readonly List<string> Senders = new List<string>();

        public ChatChannel(string name) { Name = name; }

        public void Add(string sender, object message) { Senders.Add(sender); Messages.Add(message); }
        public void Add(string[] senders, object[] messages)
        {
            for (int i = 0; i < senders.Length; i++) Add(senders[i], messages[i]);
        }
    }

    public class ChatClient
    {
        private readonly IChatClientListener m_listener;
        private readonly Queue<Action> m_queue = new Queue<Action>();
        private readonly Dictionary<string, ChatChannel> m_channels = new Dictionary<string, ChatChannel>();

        /// <summary>
        /// protocol is ignored in this stub; in the SDK it chooses the transport.
        /// </summary>
        public ChatClient(IChatClientListener listener, ConnectionProtocol protocol = ConnectionProtocol.Udp)
        {
            m_listener = listener;
            State = ChatState.Uninitialized;
        }

        public ChatState State { get; private set; }
        public bool CanChat { get { return State == ChatState.ConnectedToFrontEnd; } }
        public string UserId { get { return AuthValues != null ? AuthValues.UserId : null; } }
        public AuthenticationValues AuthValues { get; private set; }

        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            if (State != ChatState.Uninitialized && State != ChatState.Disconnected) return false;
            AuthValues = authValues;
            m_channels.Clear();
            State = ChatState.ConnectingToNameServer;
            // No network is used here: at the next Service the client steps through the
            // name-server and front-end states, whereas the SDK makes real connections to those
            // servers.
            m_queue.Enqueue(() =>
            {
                if (State != ChatState.ConnectingToNameServer) return;
                ChatState[] steps = { ChatState.ConnectedToNameServer, ChatState.Authenticating, ChatState.Authenticated,
                    ChatState.DisconnectingFromNameServer, ChatState.ConnectingToFrontEnd, ChatState.ConnectedToFrontEnd };
                foreach (ChatState step in steps) { State = step; m_listener.OnChatStateChange(step); }
                m_listener.OnConnected();
            });
            return true;
        }

        // Delivers to the listener what was queued for this client before this call.
        public void Service()
        {
            for (int n = m_queue.Count; n > 0 && m_queue.Count > 0; n--) m_queue.Dequeue()();
        }

        public bool Subscribe(string[] channels, int messagesFromHistory = 0)
        {
            if (!CanChat || channels == null) { Debug("Subscribe called while not connected to front end server."); return false; }
            bool[] results = new bool[channels.Length];
            List<Action> history = new List<Action>();
            for (int i = 0; i < channels.Length; i++)
            {
                string name = channels[i];
                string[] senders; object[] messages;
                PhotonChatServer.Subscribe(this, name, messagesFromHistory, out senders, out messages);
                results[i] = true;
                history.Add(() =>
                {
                    if (senders.Length == 0) return;
                    Channel(name).Add(senders, messages);
                    m_listener.OnGetMessages(name, senders, messages);
                });
            }
            m_queue.Enqueue(() =>
            {
                foreach (string name in channels) Channel(name);
                m_listener.OnSubscribed(channels, results);
            });
            foreach (Action action in history) m_queue.Enqueue(action);
            return true;
        }

        public bool PublishMessage(string channelName, object message)
        {
            if (!CanChat) { Debug("PublishMessage called while not connected to front end server."); return false; }
            if (!PhotonChatServer.Publish(this, channelName, message)) { Debug("PublishMessage to a channel not subscribed: " + channelName); return false; }
            return true;
        }

        public bool TryGetChannel(string channelName, bool isPrivate, out ChatChannel channel)
        {
            channel = null;
            // Private channels always give false in this stub, while the SDK also keeps private
            // channels.
            return !isPrivate && m_channels.TryGetValue(channelName, out channel);
        }

        public bool SetOnlineStatus(int status)
        {
            if (!CanChat) { Debug("SetOnlineStatus called while not connected to front end server."); return false; }
            // Nothing is sent in this stub, so no listener ever hears OnStatusUpdate; the SDK
            // sends the status to the server for friends to receive.
            return true;
        }

        public void Disconnect()
        {
            if (State == ChatState.Uninitialized || State == ChatState.Disconnected) return;
            PhotonChatServer.Unsubscribe(this);
            State = ChatState.Disconnected;
            m_queue.Clear();
            m_queue.Enqueue(() => { m_listener.OnChatStateChange(ChatState.Disconnected); m_listener.OnDisconnected(); });
        }

        // Called by the chat server for every message published to a channel this client is subscribed to.
        internal void Receive(string channelName, string sender, object message)
        {
            m_queue.Enqueue(() =>
            {
                Channel(channelName).Add(sender, message);
                m_listener.OnGetMessages(channelName, new[] { sender }, new[] { message });
            });
        }

        // The client's channel of that name, made on first use.
        private ChatChannel Channel(string name)
        {
            ChatChannel channel;
            if (!m_channels.TryGetValue(name, out channel)) m_channels[name] = channel = new ChatChannel(name);
            return channel;
        }

        private void Debug(string message)
        {
            m_queue.Enqueue(() => m_listener.DebugReturn(DebugLevel.ERROR, message));
        }
    }
}
