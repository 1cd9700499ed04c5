using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current score (the row count) during the game.
/// </summary>
public class RankSmall : MonoBehaviour
{
    public Text textScore;

    public void UpdateScoreText(int score)
    {
        if (textScore != null)
        {
            textScore.text = score.ToString("#,##0");
        }
    }
}
