/*
 * Handles the Escape key for a list of popups. Outside the editor, a visible interstitial ad is
 * closed first. Otherwise the first active popup in list order gets Backkey and hiddenObject is
 * reactivated. With no active popup, lastPopup is shown and hiddenObject is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupManager : MonoBehaviour
{
    public List<PopupBase> popups;
    public PopupBase lastPopup;
    public GameObject hiddenObject;

    void Update()
    {
        //在Update()截获键位
        if (Input.GetKeyUp (KeyCode.Escape))
        {
            //如果不在editor中且广告页面显示时按下返回键
            if (!Application.isEditor && TnkAd.Plugin.Instance.isInterstitialAdVisible())
            {
                //关闭这个广告页面
                TnkAd.Plugin.Instance.onBackPressed();
            } 
            else
            {
                CheckPopup ();
            }
        }
    }

    void CheckPopup()
    {
        if (popups != null)
        {
            // List order decides priority: only the first active popup is closed per key press.
            foreach (PopupBase popup in popups) 
            {
                if (popup == null)
                {
                    continue;
                }

                if (popup.gameObject.activeInHierarchy)
                {
                    popup.Backkey();

                    if (hiddenObject != null)
                    {
                        hiddenObject.SetActive(true);
                    }

                    // Returning here stops lastPopup from opening on the same press.
                    return;
                }
            }

            if (lastPopup != null)
            {
                if (hiddenObject != null)
                {
                    hiddenObject.SetActive(false);
                }

                lastPopup.Show();
            }
        }
    }
}
