/*
 * Base for shop entries: exposes label, description, price and image as properties over serialized
 * UI fields, and routes the buy button to a virtual handler that subclasses override.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopComponent : MonoBehaviour
{
    public Text label;

    public Text description;

    public Text priceButtonLabel;

    public Image image;

    public Button buttonBuy;

    /// <summary>
    /// These properties write straight to their fields without null checks, so every referenced
    /// field must be assigned.
    /// </summary>
    public string Label
    {
        get
        {
            return label.text;
        }
        set
        {
            label.text = value;
        }
    }

    public string Description
    {
        get
        {
            return description.text;
        }
        set
        {
            description.text = value;
        }
    }

    public string Price
    {
        get
        {
            return priceButtonLabel.text;
        }
        set
        {
            priceButtonLabel.text = value;
        }
    }

    public string ImagePath
    {
        set
        {
            image.sprite = Resources.Load<Sprite>(value);
        }
    }

    private void Awake()
    {
        // Wired in Awake, which runs before a subclass's Start; OnDestroy removes the listener.
        buttonBuy.onClick.AddListener(OnBuyButtonClick);
    }

    private void OnDestroy()
    {
        buttonBuy.onClick.RemoveListener(OnBuyButtonClick);
    }

    public virtual void OnBuyButtonClick()
    {
    }
}
