/*
 * Runs a two-channel Photon chat panel: one global channel and one named after the player's
 * country. Start builds the room buttons, hooks up sending and language changes, then connects.
 * Update services the client every frame, enables input only while chatting is possible and the
 * player is logged in, and reconnects when the state reads Disconnected. Once connected,
 * OnConnected subscribes to every room's name. Incoming messages redraw the text area only for the
 * selected room, and picking a room button switches the selected room and redraws its history.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using UnityEngine.EventSystems;

public class ChatController : MonoBehaviour, IChatClientListener {

    public ChatRoom ChatRoomPrefab;
    public GameObject buttonsHolder;
    public InputField inputField;
    public Button buttonSend;

    public Text chatMessageArea;

    public string ChatAppId;

    public int HistoryLengthToFetch;

    int selectedChannelIndex;

    private ChatClient m_chatClient;

    private ChatRoom[] chatRooms;
    private ChatRoom m_currentRoom;

    void Start () {
        // Index 0 is the global room and the default selection. The array must be filled before
        // SetListeners and OnConnected loop over it.
        chatRooms = new ChatRoom[2];
        chatRooms[0] = AddChatRoom("Global");
        chatRooms[1] = AddChatRoom(GameData.Country.ToString());
        m_currentRoom = chatRooms[0];
        SetSelected(m_currentRoom);

        (inputField as InputFieldSubmit).OnDoneEdit += () => {
            // Log the submission
            Logger.Log("DoneEdit");
            // Finishing an edit in the field sends the message the same way the Send button does.
            SendMessage();
        };

        LanguageManager.Instance.OnChangeLanguage += OnLanguageChange;
        // Called once directly so the placeholder matches the current language without waiting for
        // a change event.
        OnLanguageChange(LanguageManager.Instance);

        SetListeners(true);
        Connect();
    }

    void OnLanguageChange(LanguageManager thisLanguageManager) {
        // A guest gets the register prompt and a logged-in player gets the normal prompt. In any
        // other case the placeholder is left as it was.
        if (GameData.playingAsAGuest) {
            (inputField.placeholder as Text).text = LanguageManager.Instance.GetTextValue("UI_register_to_unlock");
        } else if (GameData.isLoggedIn) {
            (inputField.placeholder as Text).text = LanguageManager.Instance.GetTextValue("UI_entertext");
        }
    }

	void Update () {

        if (m_chatClient != null) {
            // Service has to run every frame to send queued operations and dispatch callbacks such
            // as OnConnected and OnGetMessages.
            m_chatClient.Service();
        }

        if (m_chatClient.CanChat && GameData.isLoggedIn) {
            inputField.enabled = true;
        } else {
            // Reconnection happens here on any frame where the state reads Disconnected, and
            // Connect builds a fresh client each time.
            if(m_chatClient.State == ChatState.Disconnected) {
                Connect();
            }

            inputField.enabled = false;
        }
	}

    void OnDestroy()
    {
        LanguageManager.Instance.OnChangeLanguage -= OnLanguageChange;
        SetListeners(false);
        Disconnect();
    }

    void SetListeners(bool value)
    {
        if(value)
        {
            for(int i = 0; i < chatRooms.Length; i ++)
            {
                chatRooms[i].OnSelect += OnChatRoomSelect;
            }

            buttonSend.onClick.AddListener(SendMessage);
        }
        else
        {
            for (int i = 0; i < chatRooms.Length; i++)
            {
                chatRooms[i].OnSelect -= OnChatRoomSelect;
            }

            // RemoveAllListeners clears every onClick listener on the button, not just
            // SendMessage.
            buttonSend.onClick.RemoveAllListeners();
        }
    }

    void OnChatRoomSelect(ChatRoom room)
    {
        Logger.Log("Changed room to ", room.RoomName, room.RoomName);
        m_currentRoom = room;
        SetSelected(room);
        // The room's own channel is replaced with the client's channel of the same name so
        // ToStringMessages reads the received history. The text area is redrawn only when the
        // lookup succeeds.
        if(m_chatClient.TryGetChannel(m_currentRoom.RoomName, false, out m_currentRoom.chatChannel))
        {
            chatMessageArea.text = m_currentRoom.ToStringMessages();
        }
    }

    void SetSelected(ChatRoom room)
    {
        for(int i = 0; i < chatRooms.Length; i ++)
        {
            chatRooms[i].Selected = chatRooms[i] == room ? true : false;
        }
    }

    void Connect()
    {
        // A new client is created on every call, so the previous one is replaced rather than
        // reused.
        m_chatClient = new ChatClient(this, ConnectionProtocol.Udp);
        m_chatClient.Connect(ChatAppId, "1", new AuthenticationValues(GameData.Name));
    }

    void Disconnect()
    {
        if (m_chatClient != null)
        {
            m_chatClient.Disconnect();
        }
    }

    ChatRoom AddChatRoom(string name)
    {
        ChatRoom newRoom = Instantiate(ChatRoomPrefab);
        newRoom.transform.SetParent(buttonsHolder.transform);

        // SetParent keeps the world transform by default, so local scale and position are reset to
        // fit the holder.
        newRoom.transform.localScale = new Vector3(1f, 1f, 1f);
        newRoom.transform.localPosition = Vector3.zero;
        newRoom.RoomName = name;

        return newRoom;
    }

    void SendMessage()
    {
        // Only an exactly empty field is ignored; whitespace-only text is still published.
        if(inputField.text == string.Empty)
        {
            return;
        }

        // The text area is not updated here; it is redrawn from OnGetMessages.
        m_chatClient.PublishMessage(m_currentRoom.RoomName, inputField.text);
        inputField.text = string.Empty;
    }
    
    public void OnConnected()
    {
        // subscribe so we can publish messages
        string[] channelsToSubscribe = new string[chatRooms.Length];
        for(int i = 0; i < chatRooms.Length; i ++) {
            channelsToSubscribe[i] = chatRooms[i].RoomName;
        }
        // Channels are subscribed by room name, each asking for HistoryLengthToFetch past
        // messages.
        m_chatClient.Subscribe(channelsToSubscribe, HistoryLengthToFetch);
        m_chatClient.SetOnlineStatus(ChatUserStatus.Online);
    }

    public void OnGetMessages(string channelName, string[] senders, object[] messages)
    {
        // Messages for the unselected room are not shown now; they appear when that room is
        // selected and OnChatRoomSelect redraws it.
        if (channelName.Equals(m_currentRoom.RoomName))
        {
            if (m_chatClient.TryGetChannel(m_currentRoom.RoomName, false, out m_currentRoom.chatChannel))
            {
                chatMessageArea.text = m_currentRoom.ToStringMessages();
            }
        }
    }

    public void DebugReturn(DebugLevel level, string message)
    {
        Logger.Log(message);
    }

    /// <summary>
    /// Left empty; IChatClientListener requires these callbacks.
    /// </summary>
    public void OnDisconnected()
    {
        
    }

    public void OnUnsubscribed(string[] channels)
    {
        
    }

    public void OnChatStateChange(ChatState state)
    {
        Logger.Log("OnChatStateChange", state);
    }

    public void OnPrivateMessage(string sender, object message, string channelName)
    {
        
    }

    public void OnSubscribed(string[] channels, bool[] results)
    {
        
    }

    public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
    {

    }
}
