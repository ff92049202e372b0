/*
 * Fills one ranking row, either from a leaderboard DTO or from an in-match RoomStatsRow, through
 * string properties backed by optional Text fields. The DTO path fades the row in with a delay
 * based on its index and sets position and level. The room path shows the row at once and leaves
 * position to the caller. Both paths set the flag and highlight the local player.
 */
using DG.Tweening;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class RankingUserComponent : MonoBehaviour
{
    private CanvasGroup canvasGroup;

    [SerializeField]
    private Text m_pos;
    [SerializeField]
    private Text m_userName;
    [SerializeField]
    private Text m_kills;
    [SerializeField]
    private Text m_deaths;
    [SerializeField]
    private Text m_level;
    [SerializeField]
    private Image m_flag;
    [SerializeField]
    private Image m_highlight;

    /// <summary>
    /// Delay per row index in seconds; the fade itself lasts twice this value.
    /// </summary>
    public float offset = 0.1f;

    public void SetUser(int index, UserRankingDTO userDTO)
    {
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        // Example: with offset 0.1 and index 3, fading starts after 0.3 s and reaches full alpha
        // 0.2 s later.
        canvasGroup.DOFade(1, offset * 2).SetDelay(offset * index);

        Pos = userDTO.rank.ToString();

        UserName = userDTO.name;
        Kills = userDTO.kills.ToString();
        Deaths = userDTO.deaths.ToString();
        Level = userDTO.level.ToString();
        Flag = userDTO.flag;
        // Highlights the row whose name equals the local player's name in GameData.
        Highlight = userDTO.name == GameData.Name ? true : false;
    }

    public void SetUser(RoomStatsRow row)
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // Alpha is set to 1 directly, so this path shows the row without the DTO path's fade.
        canvasGroup.alpha = 1;
        UserName = row.name;
        Kills = row.kills.ToString();
        Deaths = row.died.ToString();
        Flag = row.country.ToString();
        Highlight = row.isMine;
    }

    /// <summary>
    /// The setter lowercases the code, maps en to us and loads Flags/&lt;code&gt; from Resources,
    /// so EN loads Flags/us. Unlike the text properties, it needs m_flag assigned. The path is
    /// stored as the image's object name, and that name is what the getter returns.
    /// </summary>
    public string Flag
    {
        get
        {
            if (m_flag != null)
            {
                return m_flag.name;
            }
            return string.Empty;
        }
        set
        {
            var language = value.ToLower();
            if (language == "en")
            {
                language = "us";
            }
            var path = "Flags/" + language;
            m_flag.sprite = Resources.Load<Sprite>(path);
            m_flag.name = path;
        }
    }

    /// <summary>
    /// The text properties share one pattern: an unassigned field makes the setter a no-op and the
    /// getter return an empty string.
    /// </summary>
    public string Pos
    {
        get
        {
            if (m_pos != null)
            {
                return m_pos.text;
            }
            return string.Empty;
        }
        set
        {
            if (m_pos != null)
            {
                m_pos.text = value;
            }
        }
    }

    public string UserName
    {
        get
        {
            if (m_userName != null)
            {
                return m_userName.text;
            }
            return string.Empty;
        }
        set
        {
            if (m_userName != null)
            {
                m_userName.text = value;
            }
        }
    }


    public string Kills
    {
        get
        {
            if (m_kills != null)
            {
                return m_kills.text;
            }
            return string.Empty;
        }
        set
        {
            if (m_kills != null)
            {
                m_kills.text = value;
            }
        }
    }


    public string Deaths
    {
        get
        {
            if (m_deaths != null)
            {
                return m_deaths.text;
            }
            return string.Empty;
        }
        set
        {
            if (m_deaths != null)
            {
                m_deaths.text = value;
            }
        }
    }


    public string Level
    {
        get
        {
            if (m_level != null)
            {
                return m_level.text;
            }
            return string.Empty;
        }
        set
        {
            if (m_level != null)
            {
                m_level.text = value;
            }
        }
    }

    public bool Highlight
    {
        set
        {
            if (m_highlight == null)
            {
                return;
            }

            Color highlight = m_highlight.color;
            // Only alpha changes, 0.2 when highlighted and 0 otherwise, so the colour set in the
            // scene is kept.
            highlight.a = value ? 0.2f : 0.0f;
            m_highlight.color = highlight;
        }
    }
}
