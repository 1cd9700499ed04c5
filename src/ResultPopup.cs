/*
 * Game-over popup that shows the current score, best score and revive price, and offers restart,
 * paid revive, ad revive, a return to the title scene and screenshot sharing. Show(manager) must
 * be called first, because every action does nothing while the stored StageManager is null. Once
 * MoveTitle starts the title transition, isMove blocks all later actions. Returning to the title
 * also deletes the Backup.dat file in persistent storage. The screenshot coroutine captures the
 * screen after rendering, writes a PNG and passes its path to a share popup or to an external
 * share call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

public class ResultPopup : PopupBase
{
  [Header("Infomation Setting")]
  public Text revivePrice;
  public Text bestScore;
  public Text currentScore;
  public InAppSelectPopup inappPopup;
  public SharePopup sharePopup;
  public GameObject reviveAds;

  [Header("Effect Setting")]
  public Tween sceneCloseCover;

  /// <summary>
  /// Set only by Show(manager); while it is null, UpdateUI and the action methods do nothing.
  /// </summary>
  private StageManager stageManager;

  /// <summary>
  /// Set by MoveTitle and never cleared in this class, so after leaving for the title, restart,
  /// revive and title requests are ignored.
  /// </summary>
  private bool isMove = false;
  private bool isShare = false;

  public override void OnEnable()
  {
    GameManager.PlayPopupSound();
  }
  
  public void Show(StageManager manager)
  {
    stageManager = manager;
    Show();

    // Runs after Show so the texts match the manager's current state.
    UpdateUI();
  }

  public override void Backkey()
  {
    MoveTitle();
  }

  private void UpdateUI()
  {
    if (stageManager != null)
    {
      if (revivePrice != null)
      {
        revivePrice.text = stageManager.GetRevivePrice().ToString();
      }

      int rowCount = stageManager.brickManager.GetRowCount();

      if (currentScore != null)
      {
        currentScore.text = rowCount.ToString("#,##0");
      }

      if (GameManager.Instance != null)
      {
        if (bestScore != null)
        {
          // Shows the larger of the current row count and the stored score, e.g. 120 and 95 give
          // "120"; the format adds group separators, e.g. 1234 becomes "1,234".
          bestScore.text = Mathf.Max(rowCount, GameManager.Instance.GetScore()).ToString("#,##0");
        }
      }

      if (reviveAds != null)
      {
        // The ad revive button is hidden once the manager reports IsReviveAds as true.
        reviveAds.SetActive(!stageManager.IsReviveAds());
      }
    }
  }
  
  public void Restart()
  {
    if (isMove == true)
    {
      return;
    }

    if (stageManager != null)
    {
      stageManager.Restart();
    }

    Hide();
  }

  public void Revive()
  {
    if (isMove == true)
    {
      return;
    }

    if (stageManager != null)
    {
      // When Revive returns false, the popup stays open and the in-app purchase popup opens.
      if (stageManager.Revive() == true)
      {
        Hide();
      }
      else
      {
        if (inappPopup != null)
        {
          inappPopup.Show();
        }
      }
    }
  }

  public void ReviveAds()
  {
    if (isMove == true)
    {
      return;
    }

    if (stageManager != null)
    {
      stageManager.ReviveAds((isSuccess) => 
      {
        if (reviveAds != null)
        {
          reviveAds.SetActive(!isSuccess);
        }

        if (isSuccess == true)
        {
          // Hide is called by name after 0.1 seconds, so renaming Hide breaks this call.
          Invoke("Hide", 0.1f);
        }
      });
    }
  }

  public void MoveTitle()
  {
    if (isMove == true)
    {
      return;
    }

    isMove = true;

    if (sceneCloseCover != null)
    {
      // With a cover tween, hiding and loading the scene wait for the tween to finish, while
      // DeleteState below runs at once.
      sceneCloseCover.CompleteAction = () =>
      {
        Hide();
    		UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
      };

      sceneCloseCover.gameObject.SetActive(true);
    }
    else
    {
      Hide();
  		UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
    }

    DeleteState();
  }

  public void ScreenShot()
  {
    if (isShare == true)
    {
      // Stopping by string only stops coroutines that were started by string, as on the next line.
      StopCoroutine("ScreenShotAction");
    }

    StartCoroutine("ScreenShotAction");
  }

  IEnumerator ScreenShotAction()
  {
    isShare = true;

    // ReadPixels needs the finished frame, so the capture waits for the end of the frame.
    yield return new WaitForEndOfFrame();

    Texture2D image = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

    image.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
    image.Apply();

    byte[] bytes = image.EncodeToPNG();
    // The texture is freed once its PNG bytes exist, and each capture overwrites the same file.
    Destroy(image);

    string path = Application.persistentDataPath + "/GLShareImage.png";
    File.WriteAllBytes(path, bytes);

    if (sharePopup != null)
    {
      sharePopup.ShowWithData(path);
    }
    else
    {
      GLink.sharedInstance().executeArticlePostWithImage(GLink.NaverShareImageSelectType.IMAGE_SELECT_CAPTURE, "스크린샷!!",  "제 점수는요~", path);
    }

    isShare = false;
  }

  private void DeleteState()
  {
    string filePath = Application.persistentDataPath + "/Backup.dat";

    if (File.Exists(filePath) == true)
    {
      File.Delete(filePath);
    }
  }
}
