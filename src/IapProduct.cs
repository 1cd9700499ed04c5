/*
 * Serializable inspector record for one store item: its reward type and amount, its Apple and
 * Android product ids, its product type, and the Texts that show its value and price.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

[System.Serializable]
public class IapProduct
{
    [Header("Base Infomation")]
    public string name;
    public ItemType itemType;
    public int itemValue;

    [Header("Product Infomation")]
    public string appleId;
    public string androidId;
    public ProductType productType;

    [Header("UI")]
    public Text textValue;
    public Text textPrice;
}
