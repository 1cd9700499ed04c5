/*
 * Settings popup that shows and changes the mute, notification and login state held by
 * GameManager.Instance. Show opens the popup through the base class, then copies the current state
 * into the toggles and the logout button. The toggle handlers and Logout push changes back and
 * then display whatever state results. The handlers change nothing when GameManager.Instance is
 * null.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPopup : PopupBase
{
    [Header ("Setting Infomation")]
    public TitleManager titleManager;
    public Toggle toggleSound;
    public Toggle toggleNotification;

    public Button buttonLogout;

    public GameObject everyplayUI;

    /// <summary>
    /// Replaces the base behaviour without calling it: marks the popup shown and plays the click
    /// sound each time the object is enabled.
    /// </summary>
    public override void OnEnable ()
    {
        isShow = true;

        GameManager.PlayButtonSound ();
    }

    public override void Show ()
    {
        base.Show ();

        UpdateUI ();
    }

    /// <summary>
    /// The sound toggle is the inverse of the mute flag, so on means not muted; any unassigned
    /// control is left alone.
    /// </summary>
    void UpdateUI ()
    {
        if (GameManager.Instance != null)
        {
            if (toggleSound != null)
            {
                toggleSound.isOn = !GameManager.Instance.IsMute ();
            }

            if (toggleNotification != null)
            {
                toggleNotification.isOn = GameManager.Instance.IsNotification ();
            }

            if (buttonLogout != null)
            {
                buttonLogout.interactable = GameManager.Instance.IsLogin ();
            }
        }
    }

    public void SetSound (bool value)
    {
        if (GameManager.Instance != null)
        {
            // Acts only when the requested value differs from the current unmuted state. Setting
            // toggleSound.isOn below raises the toggle's change event. If that event calls this
            // method, the new value matches the state and this check ends the loop.
            if (value != !GameManager.Instance.IsMute ())
            {
                // The return of SetSoundMute is read as the resulting mute state, so the toggle
                // shows what took effect, not what was asked for.
                bool result = !GameManager.Instance.SetSoundMute (!value);

                if (toggleSound != null)
                {
                    toggleSound.isOn = result;
                }
            }
        }

        GameManager.PlayButtonSound ();
    }

    public void SetNotification (bool value)
    {
        if (GameManager.Instance != null)
        {
            if (value != GameManager.Instance.IsNotification ())
            {
                bool result = GameManager.Instance.SetNotificationState (value);

                if (toggleNotification != null)
                {
                    toggleNotification.isOn = result;
                }
            }
        }

        GameManager.PlayButtonSound ();
    }

    public void Logout ()
    {
        if (GameManager.Instance != null)
        {
            if (titleManager != null)
            {
                titleManager.FacebookLogout ();
            }

            // Refreshes from IsLogin rather than forcing false, so the button reflects whatever
            // login state remains after the logout call.
            if (buttonLogout != null)
            {
                buttonLogout.interactable = GameManager.Instance.IsLogin ();
            }
        }
    }
}
