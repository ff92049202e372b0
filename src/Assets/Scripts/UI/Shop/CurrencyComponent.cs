/*
 * Shop entry for a real-money currency pack whose price text comes from Enums.ToMarketPrice.
 */
using SmartLocalization;
using UnityEngine;

public class CurrencyComponent : ShopComponent
{
    public CurrencyType type;

    private void Start()
    {
        FillComponent();
    }

    private void FillComponent()
    {
        Label = LanguageManager.Instance.GetTextValue("Currency_" + type.ToString());
        Description = LanguageManager.Instance.GetTextValue("Currency_description_" + type.ToString());
        Price = Enums.ToMarketPrice(type);
    }

    public override void OnBuyButtonClick()
    {
        // Purchases go to the store only for logged-in players; everyone else gets a popup asking
        // them to log in.
        if (GameData.isLoggedIn)
        {
            MonoSingleton<GameController>.instance.Store.BuyCash(Enums.ToID(type));
        }
        else
        {
            MonoSingleton<PopupController>.instance.GetPopup<PopupInformation>().Open(LanguageManager.Instance.GetTextValue("UI_login_to_unlock"));
        }
    }
}
