/*
 * Profile panel that shows the user's picture, name, best score, leaderboard rank and animated
 * gold. Start waits for GameManager to exist and subscribes to its name, picture, rank and gold
 * events. It then waits for initialisation before it reads gold and fills every field. OnDestroy
 * removes the same handlers. The gold display restarts the UpdateGoldAsync coroutine by name on
 * each change, so counts always run from the value currently shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyInfoUI : MonoBehaviour
{
    public RawImage imagePicture;
    public Text textName;
    public Text textBestScore;
    public Text textGold;
    public Text textRank;

    public Tween tweenGold;
    public GameObject socialIcon;

    private int gold;

    private bool isCountGold;

    /// <summary>
    /// Runs as a coroutine so it can poll once per frame, first until the singleton exists and then
    /// until it reports it is initialised.
    /// </summary>
    IEnumerator Start()
    {
        while (GameManager.Instance == null)
        {
            yield return null;
        }

        GameManager.Instance.actionUpdateUserName += UpdateName;
        GameManager.Instance.actionUpdateUserPicture += UpdatePicture;
        // The rank event refreshes both the best score and the rank through UpdateScore.
        GameManager.Instance.actionUpdateUserRank += UpdateScore;

        // This subscribes before initialisation finishes, so a gold event in that window would
        // count up from gold's default of 0.
        GameManager.Instance.actionGoldChange += UpdateGold;

        while (!GameManager.Instance.IsInitialize())
        {
            yield return null;
        }

        // Because gold is seeded first, the UpdateGold call in UpdateUI finds no difference and
        // only writes the text.
        gold = GameManager.Instance.GetGold();
        UpdateUI();
    }

    void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.actionUpdateUserName -= UpdateName;
            GameManager.Instance.actionUpdateUserPicture -= UpdatePicture;
            GameManager.Instance.actionUpdateUserRank -= UpdateScore;

            GameManager.Instance.actionGoldChange -= UpdateGold;
        }
    }

    private void UpdateUI()
    {
        UpdateName();
        UpdatePicture();

        UpdateScore();

        if (GameManager.Instance != null)
        {
            UpdateGold(gold);
        }
    }

    private void UpdatePicture()
    {
        if (GameManager.Instance != null)
        {
            if (imagePicture != null)
            {
                imagePicture.texture = GameManager.Instance.UserPicture;
            }
        }
    }

    private void UpdateName()
    {
        if (GameManager.Instance != null)
        {
            if (textName != null)
            {
                textName.text = GameManager.Instance.UserName;
            }
        }
    }

    private void UpdateScore()
    {
        if (GameManager.Instance != null)
        {
            if (textBestScore != null)
            {
                textBestScore.text = GameManager.Instance.GetScore().ToString("#,##0");
            }

            if (textRank != null)
            {
                string userId = FBLogin.GetID();
                if (!string.IsNullOrEmpty(userId))
                {
                    // The rank is the user's position in the Scores list, found by matching each
                    // entry's id to the id from FBLogin.GetID; it is -1 when the user is not
                    // listed.
                    int rank = GameManager.Instance.Scores.FindIndex(a => a.id.Equals(userId));

                    Debug.Log("Update Rank => " + (rank + 1));
                    if (rank >= 0)
                    {
                        // The ordinal suffix comes from the last two digits: 11, 12 and 13 (also
                        // 111, 212 and so on) take "th"; otherwise a last digit of 1, 2 or 3 gives
                        // "st", "nd" or "rd". For example, 21 gives 21st and 112 gives 112th.
                        int lastTwoDigits = (rank + 1) % 100;
                        int lastDigit = lastTwoDigits % 10;
                        string post = string.Empty;

                        if (lastTwoDigits > 10 && lastTwoDigits <= 13)
                        {
                            post = "th";
                        }
                        else if (lastDigit == 1)
                        {
                            post = "st";
                        }
                        else if (lastDigit == 2)
                        {
                            post = "nd";
                        }
                        else if (lastDigit == 3)
                        {
                            post = "rd";
                        }
                        else
                        {
                            post = "th";
                        }

                        textRank.text = string.Format("{0}{1}", rank + 1, post);
                    }

                    // The icon is shown whenever an id exists, even when the user is not in the
                    // list and the rank text is left unchanged.
                    if (socialIcon != null)
                    {
                        socialIcon.SetActive(true);
                    }
                }
                else
                {
                    // Without an id, the rank reads "Alone" and the icon is hidden.
                    textRank.text = "Alone";

                    if (socialIcon != null)
                    {
                        socialIcon.SetActive(false);
                    }
                }
            }
        }
    }

    private void UpdateGold(int value)
    {
        if (textGold != null)
        {
            textGold.text = gold.ToString("#,##0");

            if (gold != value)
            {
                if (isCountGold)
                {
                    // Stops by the same string name used to start it; the new count begins from
                    // the partly counted gold.
                    StopCoroutine("UpdateGoldAsync");
                }

                StartCoroutine("UpdateGoldAsync", value);
            }
        }
    }

    private IEnumerator UpdateGoldAsync(int value)
    {
        isCountGold = true;
        if (tweenGold != null)
        {
            tweenGold.enabled = true;
        }

        int originGold = gold;
        int addGold = value - gold;

        float runningTime = 0;
        float percentage = 0;
        // The count lasts one second per 100 gold, clamped to 0.01 to 1 s: +5 gold takes 0.05 s
        // and +250 takes 1 s.
        float time = Mathf.Clamp((Mathf.Abs(addGold) / 100f), 0.01f, 1);

        while (percentage < 1)
        {
            runningTime += Time.deltaTime;
            percentage = runningTime / time;

            gold = originGold + (int)(addGold * percentage);
            textGold.text = gold.ToString("#,##0");

            // runningTime adds deltaTime each step, so the count's length depends on elapsed time,
            // not on frame count.
            yield return new WaitForEndOfFrame();
        }

        if (tweenGold != null)
        {
            tweenGold.enabled = false;
            tweenGold.transform.localScale = Vector3.one;
        }

        // Sets the exact target, since the last step can overshoot and the int cast truncates.
        gold = value;
        textGold.text = gold.ToString("#,##0");

        isCountGold = false;
    }
}
