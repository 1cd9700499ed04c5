/*
 * In-game pause popup that can restart the stage, toggle sound or return to the title scene. Once
 * the title transition starts, isMove blocks every action. Leaving for the title also deletes the
 * Backup.dat file in persistent data.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class PausePopup : PopupBase
{
    public StageManager stageManager;
    public Toggle toggleSound;

    [Header("Effect Setting")]
    public Tween sceneCloseCover;

    private bool isMove;

    /// <summary>
    /// Skips base.OnEnable and sets the shown flag and plays the click directly.
    /// </summary>
    public override void OnEnable()
    {
        isShow = true;
        GameManager.PlayButtonSound();
    }

    public override void Show()
    {
        base.Show();

        if (GameManager.Instance != null)
        {
            if (toggleSound != null)
            {
                // The toggle is on when sound is on, which is the inverse of IsMute.
                toggleSound.isOn = !GameManager.Instance.IsMute();
            }
        }
    }

    public void Restart()
    {
        if (isMove) return;

        if (stageManager != null)
        {
            stageManager.Restart();
        }

        Hide();
    }

    public void SetSound(bool value)
    {
        if (isMove) return;

        // Acts only when the requested value differs from the current sound state, so a value that
        // matches it changes nothing.
        if (GameManager.Instance != null && value != !GameManager.Instance.IsMute())
        {
            var mute = !GameManager.Instance.SetSoundMute(!value);
            if (toggleSound != null)
            {
                toggleSound.isOn = mute;
            }
        }

        GameManager.PlayButtonSound();
    }

    public void MoveTitle()
    {
        if (isMove) return;

        isMove = true;
        if (sceneCloseCover != null)
        {
            // With a cover tween, hiding and loading the scene wait for the cover's
            // CompleteAction.
            sceneCloseCover.CompleteAction = () =>
            {
                Hide();
                SceneManager.LoadScene("Title");
            };

            sceneCloseCover.gameObject.SetActive(true);
        }
        else
        {
            Hide();
            SceneManager.LoadScene("Title");
        }

        // Runs at once, before any deferred scene load finishes.
        DeleteState();
    }

    private void DeleteState()
    {
        string path = Application.persistentDataPath + "/Backup.dat";

        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }
}
