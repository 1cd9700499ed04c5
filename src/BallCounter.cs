using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows "x{count}" at the launch point and counts down as a shot leaves.
/// </summary>
public class BallCounter : MonoBehaviour
{
    public Text textCount;
    public float shotDelay = 0.08f;

    public void SetValue(int count, Vector2 position)
    {
        StopAllCoroutines();
        transform.position = position;
        UpdateText(count);
    }

    public void SetCount(int count, Vector2 position)
    {
        SetValue(count, position);
        StartCoroutine(CountDown(count));
    }

    private IEnumerator CountDown(int count)
    {
        // The Shooter folds more than BallMaxCount balls into that many shots.
        int shots = count;
        if (GameManager.Instance != null)
        {
            shots = Mathf.Min(count, GameManager.Instance.BallMaxCount);
        }

        int remain = count;
        for (int i = 0; i < shots; i++)
        {
            remain -= count / shots + (i < count % shots ? 1 : 0);
            UpdateText(remain);
            yield return new WaitForSeconds(shotDelay);
        }
    }

    private void UpdateText(int count)
    {
        if (textCount != null)
        {
            textCount.text = "x" + count;
            textCount.gameObject.SetActive(count > 0);
        }
    }
}
