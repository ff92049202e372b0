/*
 * Shows one stat's level as a bar capped at 50 and raises OnStatAdd with itself when the add
 * button is clicked, leaving the purchase to the listener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StatComponent : MonoBehaviour
{
    public Action<StatComponent> OnStatAdd;

    private BarComponent bar;
    private Button addButton;

    public Stat stat;

    private void Start()
    {
        bar = GetComponentInChildren<BarComponent>();
        addButton = GetComponentInChildren<Button>();
        addButton.onClick.AddListener(OnStatAddClick);
        SetDefaults();
    }

    private void SetDefaults()
    {
        bar.Max = 50;
        bar.Value = GameData.StatLevel(stat).Value;
    }

    private void OnStatAddClick()
    {
        if (OnStatAdd != null)
        {
            OnStatAdd(this);
        }
    }

    /// <summary>
    /// Re-reads the level from GameData; only valid after Start, since that is where bar is
    /// assigned.
    /// </summary>
    public void UpdateStat()
    {
        bar.Value = GameData.StatLevel(stat).Value;
    }
}
