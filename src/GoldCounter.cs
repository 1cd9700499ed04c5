/*
 * Shows the player's gold in a Text and animates the number whenever GameManager reports a new
 * balance. Start subscribes UpdateGold to actionGoldChange and seeds the field gold, and OnDestroy
 * unsubscribes. UpdateGold starts the UpdateGoldAsync coroutine by its string name, stopping any
 * running count first, so a newer change takes over from wherever gold had reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GoldCounter : MonoBehaviour
{
    public Text textGold;
    public Tween tweenGold;

    private int gold;

    private bool isCountGold;

    void Start()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.actionGoldChange += UpdateGold;
            gold = GameManager.Instance.GetGold();

            // Gold already equals the argument here, so this only writes the text and starts no
            // count.
            UpdateGold(gold);
        }
    }

    void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.actionGoldChange -= UpdateGold;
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
        // The count lasts one second per 100 gold changed, clamped to 0.08 to 1 s; for example,
        // +30 gold takes 0.3 s and +500 takes 1 s.
        float time = Mathf.Clamp((Mathf.Abs(addGold) / 100f), 0.08f, 1);

        while (percentage < 1)
        {
            runningTime += Time.deltaTime;
            percentage = runningTime / time;

            gold = originGold + (int)(addGold * percentage);
            textGold.text = gold.ToString("#,##0");

            yield return new WaitForEndOfFrame();
        }

        if (tweenGold != null)
        {
            tweenGold.enabled = false;
            tweenGold.transform.localScale = Vector3.one;
        }

        // Snaps to the exact target, because the last frame can push percentage past 1 and the int
        // cast truncates.
        gold = value;
        textGold.text = gold.ToString("#,##0");

        isCountGold = false;
    }
}
