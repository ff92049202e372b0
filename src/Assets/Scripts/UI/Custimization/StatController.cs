/*
 * Drives the stat purchase window: four buttons choose which stat is shown, and the buy button
 * spends a point on that stat. UpdateStatWindow is the single refresh path, used on button clicks,
 * at Start and on every GameData.OnStatChange, and it records the choice in m_currentStat for the
 * buy handler. Label, description and price texts are optional and skipped when unassigned.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class StatController : MonoBehaviour
{
    public Button strengthButton;

    public Button defenceButton;

    public Button blockButton;

    public Button specialhButton;

    public Button buy;

    public Text labelText;

    public Text descriptionText;

    public Text priceText;

    public BarComponent statbar;

    /// <summary>
    /// Stat the window currently shows; the buy button always applies to this one.
    /// </summary>
    private Stat m_currentStat;

    private void Awake()
    {
        strengthButton.onClick.AddListener(() => UpdateStatWindow(Stat.Strength));
        defenceButton.onClick.AddListener(() => UpdateStatWindow(Stat.Deffence));
        blockButton.onClick.AddListener(() => UpdateStatWindow(Stat.Block));
        specialhButton.onClick.AddListener(() => UpdateStatWindow(Stat.Special));
        buy.onClick.AddListener(OnStatBuyClick);
    }

    private void Start()
    {
        // OnStatChange is reached through the GameData class, not an instance, so OnDestroy
        // removes the subscription to stop calls into a destroyed controller.
        GameData.OnStatChange += OnStatChange;
        UpdateStatWindow(Stat.Strength);
    }

    private void OnDestroy()
    {
        GameData.OnStatChange -= OnStatChange;
        strengthButton.onClick.RemoveAllListeners();
        defenceButton.onClick.RemoveAllListeners();
        blockButton.onClick.RemoveAllListeners();
        specialhButton.onClick.RemoveAllListeners();
        buy.onClick.RemoveAllListeners();
    }

    private void OnStatBuyClick()
    {
        var cash = GameData.Cash.Value;
        var statLevel = GameData.StatLevel(m_currentStat).Value;
        var price = GameData.StatPrice(statLevel).Value;

        // Buys only when the price for the current level fits the cash and the bar is below its
        // cap of 50; otherwise the click does nothing. This handler does not redraw the window
        // itself.
        if (price <= cash && statbar.Value < statbar.Max)
        {
            GameData.AddStatPoint(m_currentStat);
        }
    }

    private void OnStatChange(Stat stat)
    {
        // Switches the window to whichever stat changed, which need not be the one on display.
        UpdateStatWindow(stat);
    }

    private void UpdateStatWindow(Stat stat)
    {
        m_currentStat = stat;
        statbar.Max = 50;
        var level = GameData.StatLevel(stat).Value;
        statbar.Value = level;
        // Level 50 is the cap, so buying is disabled there and any lower level re-enables it.
        if (statbar.Value == 50)
        {
            buy.interactable = false;
        }
        else
        {
            buy.interactable = true;
        }
        string name = string.Empty;
        switch (stat)
        {
            case Stat.Strength:
                name = "UI_stats_strength";
                break;
            case Stat.Deffence:
                name = "UI_stats_defence";
                break;
            case Stat.Block:
                name = "UI_stats_block";
                break;
            case Stat.Special:
                name = "UI_stats_special";
                break;
            default:
                break;
        }

        if (labelText != null)
        {
            labelText.text = LanguageManager.Instance.GetTextValue(name);
        }
        if (descriptionText != null)
        {
            // The description key is the label key plus a suffix, for example
            // UI_stats_block_description.
            descriptionText.text = LanguageManager.Instance.GetTextValue(name + "_description");
        }
        if (priceText != null)
        {
            // The price is looked up for the current level, that is the cost of the next point; N0
            // adds group separators, so 1500 shows as 1,500 $ in an English culture.
            priceText.text = GameData.StatPrice(level).Value.ToString("N0") + " $";
        }
    }
}
