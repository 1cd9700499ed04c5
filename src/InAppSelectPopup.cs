/*
 * Popup that picks between two purchase popups. Each Show method opens its target, then hides this
 * one with the hide animation when an animator is set, or deactivates it otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InAppSelectPopup : PopupBase
{
    public PopupBase baseIAP;
    public PopupBase hooCashIAP;

    /// <summary>
    /// Does not call the base, so enabling only sets the shown flag and plays the button sound.
    /// </summary>
    public override void OnEnable()
    {
        isShow = true;
        GameManager.PlayButtonSound();
    }

    /// <summary>
    /// Callers of Show never see this selector itself.
    /// </summary>
    public override void Show()
    {
        // 무조건 BaseIAP으로 간다
        baseIAP.Show();
    }

    public void ShowBaseIAP()
    {
        if (baseIAP != null)
        {
            baseIAP.Show();

            if (animator != null)
            {
                animator.Play(hideName);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void ShowHooCashIAP()
    {
        if (hooCashIAP != null)
        {
            hooCashIAP.Show();

            if (animator != null)
            {
                animator.Play(hideName);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
