/*
 * Shop entry for one booster type: shows localized text, the price and the owned count. A purchase
 * deducts cash, adds a booster and plays a shake.
 */
using DG.Tweening;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class BoosterShopComponent : ShopComponent
{
    public BoosterType type;
    public Text qantityLabel;

    private void Start()
    {
        FillComponent();
    }

    private void FillComponent()
    {
        Label = LanguageManager.Instance.GetTextValue("Boost_" + type.ToString());
        Description = LanguageManager.Instance.GetTextValue("Boost_description_" + type.ToString());
        // N0 adds group separators, so 2500 shows as 2,500 $ in English.
        Price = Enums.ToPrice(type).ToString("N0") + " $";
        qantityLabel.text = GameData.GetBoosters(type).Length.ToString();
    }

    public override void OnBuyButtonClick()
    {
        if (GameData.Cash.Value >= Enums.ToPrice(type))
        {
            // Running tweens are killed and the scale is reset first, so rapid clicks do not stack
            // shakes.
            transform.DOKill();
            transform.localScale = new Vector3(1, 1, 1);
            transform.DOShakeScale(0.2f, 0.2f, 5, 0, true);
            qantityLabel.transform.DOKill();
            qantityLabel.transform.localScale = new Vector3(1, 1, 1);
            qantityLabel.transform.DOShakeScale(0.2f, 0.2f, 5, 0, true);
            GameData.Cash -= new SafeInt(Enums.ToPrice(type));
            GameData.AddBooster(type);
            qantityLabel.text = GameData.GetBoosters(type).Length.ToString();
        }
    }
}
