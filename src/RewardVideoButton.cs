/*
 * Button that grants a reward for watching a video, showing the remaining uses or a countdown when
 * none are left. Start finds the Button, wires its click to GetReward and reads the current count.
 * The GetReward callback receives the new count, and a drop plays effects. When the count reaches
 * zero, CountRemain polls every second until a use is available again. UpdateUI switches the
 * texts, the button and the reward contents between these two states.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RewardVideoButton : MonoBehaviour
{
  public Text textRewardValue;
  public Text textRemainCount;
  public Text textRemainTime;
  public GameObject rewardContents;
  public ParticleSystem particle;

  private Button button;
  private int remainCount = 0;
  /// <summary>
  /// Checked before each CountRemain start so that only one polling coroutine runs.
  /// </summary>
  private bool isCount = false;

  private void Start()
  {
    if (button == null)
    {
      button = GetComponent<Button>();
    }

    if (button != null)
    {
      button.onClick.AddListener(GetReward);
    }

    if (GameManager.Instance != null)
    {
      remainCount = GameManager.Instance.GetRewardCount();

      if (textRewardValue != null)
      {
        textRewardValue.text = GameManager.Instance.RewardAdValue.ToString();
      }

      if (isCount == false && remainCount <= 0)
      {
        StartCoroutine("CountRemain");
      }
    }

    UpdateUI();
  }
  
  public void GetReward()
  {
    if (GameManager.Instance != null)
    {
      GameManager.Instance.GetRewardVideo((remain) => 
      {        
        if (remain != remainCount)
        {
          // Only a drop, e.g. 3 to 2, counts as a granted reward; an equal or higher value only
          // refreshes the UI.
          if (remain < remainCount)
          {
            if (particle != null)
            {
              particle.Play(true);
            } 

            Invoke("DelaySound", 0.02f);
          }
        }

        remainCount = remain;

        if (isCount == false && remainCount <= 0)
        {
          StartCoroutine("CountRemain");
        }

        UpdateUI();
      });
    }
  }

  private void DelaySound()
  {
    GameManager.PlayGetGoldSound();
  }

  IEnumerator CountRemain()
  {
    isCount = true;

    if (GameManager.Instance != null)
    {
      // The loop exits only when the count is above zero, and it updates the time text each second
      // until then.
      while (true)
      {
        remainCount = GameManager.Instance.GetRewardCount();

        if (textRemainTime != null)
        {
          textRemainTime.text = GameManager.Instance.GetRewardRemainTime();
        }

        if (remainCount > 0)
        {
          break;
        }

        yield return new WaitForSeconds(1.0f);
      }
    }

    UpdateUI();
    isCount = false;
  }

  private void UpdateUI()
  {
    if (textRemainCount != null)
    {
      textRemainCount.text = remainCount.ToString();
    }

    if (textRemainTime != null)
    {
      if (GameManager.Instance != null)
      {
        textRemainTime.text = GameManager.Instance.GetRewardRemainTime();
      }
      else
      {
        textRemainTime.text = string.Empty;
      }

      // The time text is shown only at zero or below, while the button and the reward contents
      // need a count above zero.
      textRemainTime.gameObject.SetActive(remainCount <= 0);
    }

    if (button != null)
    {
      button.interactable = remainCount > 0;
    }

    if (rewardContents != null)
    {
      rewardContents.SetActive(remainCount > 0);
    }
  }
}
