/*
 * A clickable room button that holds a channel name, a message channel and a selected colour. A
 * click raises OnSelect with the room. ChatController sets RoomName and Selected, and may replace
 * chatChannel with the client's channel before ToStringMessages formats it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text;
using ExitGames.Client.Photon.Chat;

public class ChatRoom : MonoBehaviour, IPointerClickHandler
{
    public Action<ChatRoom> OnSelect;
    public Color selectedColor;

    public ChatChannel chatChannel;

    string m_roomName = string.Empty;

    /// <summary>
    /// Setter only. It needs an Image on the same GameObject, using selectedColor when true and
    /// gray otherwise.
    /// </summary>
    public bool Selected {set{
            if (value)
            {
                GetComponent<Image>().color = selectedColor;
            }
            else
            {
                GetComponent<Image>().color = Color.gray;
            }
        }
        }

    public string RoomName
    {
        get
        {
            return m_roomName;
        }
        set
        {
            m_roomName = value;
            GetComponentInChildren<Text>().text = m_roomName;

            // Setting the name also resets chatChannel to a new empty channel, dropping any
            // channel assigned before.
            chatChannel = new ChatChannel(value);
        }
    }

    public string ToStringMessages()
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < chatChannel.Messages.Count; i++)
        {
            // Senders[i] and Messages[i] are paired by index, giving lines like
            // "<color=lime>sender:</color> text".
            stringBuilder.AppendLine(string.Format("<color=lime>{0}:</color> {1}", chatChannel.Senders[i], chatChannel.Messages[i]));
        }
        return stringBuilder.ToString();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(OnSelect != null)
        {
            OnSelect(this);
        }
    }
}
