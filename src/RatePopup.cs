using UnityEngine;

/// <summary>
/// Review prompt: "rate" opens the store page and asks no more for this version, "later" asks again
/// 100 stages further on.
/// </summary>
public class RatePopup : PopupBase
{
    public string storeURL = "market://details?id=YOUR_PACKAGE_NAME";

    public void Rate()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.SetReviewState(false);
        }

        Application.OpenURL(storeURL);
        Hide();
    }

    public void Later()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.SetReviewState(true);
        }

        Hide();
    }
}
