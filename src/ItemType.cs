/// <summary>
/// What an in-app product gives: gold (its itemValue) or the removal of ads.
/// </summary>
public enum ItemType
{
    Gold,
    NoAds,
}
