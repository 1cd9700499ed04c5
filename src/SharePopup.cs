/*
 * Shares a screenshot whose file path is supplied by ShowWithData. With a Korean system language
 * the popup is shown so the user can choose Share or ShareNaver; otherwise Share runs at once.
 * Both share methods read the stored path, so ShowWithData must run first.
 */
using UnityEngine;

public class SharePopup : PopupBase
{
    string path = string.Empty;

    public void ShowWithData (string _path)
    {
        path = _path;

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            Show ();
        }
        else
        {
            Share ();
        }
    }

    public void Share ()
    {
        string title = string.Empty;
        string url = string.Empty;
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            title = "Add Ball 스크린샷!!";
        }
        else
        {
            title = "My screenshot on \"Add Ball\"";
        }

        // The store link depends only on the runtime platform: iPhone gets one URL and every other
        // platform gets the other.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            url = "https://itunes.apple.com/app/idYOUR_APP_ID";
        }
        else
        {
            url = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME";
        }

        GalberioLibs.Util.SharedData (title, path, url);
    }

    public void ShareNaver ()
    {
        GLink.sharedInstance ().executeArticlePostWithImage (GLink.NaverShareImageSelectType.IMAGE_SELECT_CAPTURE, 
                                                             "Add Ball 스크린샷!!", 
                                                             "제 점수는요~", 
                                                             path);
    }
}
