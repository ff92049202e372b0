using UnityEngine;

/// <summary>
/// Represent the price
/// </summary>
public class PriceDTO
{
    /// <summary>
    /// Defaults to a zero cash price until a caller sets one.
    /// </summary>
    public PriceType priceType = PriceType.Cash;
    public SafeInt price = new SafeInt(0);

}

/// <summary>
/// Represent the itemshop
/// </summary>
public class ItemShopDTO
{
    /// <summary>
    /// Price is plain text here, unlike the SafeInt in PriceDTO.
    /// </summary>
    public string price;
    public string label;
    public string description;
    public string imagePath;
}
