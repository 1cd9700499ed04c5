using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools the balls and keeps the launch point: the first ball to land in a turn sets it, the rest
/// gather there, and when none is left in flight the next stage starts.
/// </summary>
public class BallManager : MonoBehaviour
{
    [Header("Ball Prefab")]
    public Ball prefabBall = null;

    [Header("Managers")]
    public StageManager stageManager = null;

    // The Shooter's waiting ball, hidden while a shot is out.
    public GameObject dummy = null;

    private List<Ball> ballObjects = new List<Ball>();
    private Vector2 position;
    private bool isLanded = false;

    void Awake()
    {
        position = transform.position;
    }

    public void SetTheme(Ball ball)
    {
        if (ball != null)
        {
            prefabBall = ball;
        }
    }

    public Ball GetBall()
    {
        // The first ball handed out while none is out starts a new shot.
        if (!IsBallActive())
        {
            isLanded = false;
        }

        Ball currentGameObject = null;
        for (int i = 0; i < ballObjects.Count; i++)
        {
            currentGameObject = ballObjects[i];
            if (!currentGameObject.gameObject.activeSelf)
            {
                return currentGameObject;
            }
        }

        currentGameObject = Instantiate(prefabBall);
        currentGameObject.transform.SetParent(transform, true);
        ballObjects.Add(currentGameObject);
        return currentGameObject;
    }

    public int GetBallCount()
    {
        if (stageManager != null)
        {
            return stageManager.GetBallCount();
        }
        return 1;
    }

    public Vector2 GetPosition()
    {
        return position;
    }

    public void SetPosition(Vector2 value)
    {
        position = value;
        ShowDummy();
    }

    /// <summary>
    /// A ball reached the floor: the first of the turn sets the launch point at its x.
    /// </summary>
    public void LandBall(Ball ball)
    {
        if (!isLanded)
        {
            isLanded = true;
            SetPosition(new Vector2(ball.transform.position.x, position.y));
        }
    }

    /// <summary>
    /// A ball is back at the launch point.
    /// </summary>
    public void ReturnBall(Ball ball)
    {
        ball.gameObject.SetActive(false);

        if (!IsBallActive())
        {
            ShowDummy();

            if (stageManager != null)
            {
                stageManager.NextStage();
            }
        }
    }

    public void RemoveBalls()
    {
        for (int i = 0; i < ballObjects.Count; i++)
        {
            ballObjects[i].gameObject.SetActive(false);
        }

        ShowDummy();
    }

    private bool IsBallActive()
    {
        return ballObjects.Exists(ball => ball.gameObject.activeSelf);
    }

    private void ShowDummy()
    {
        if (dummy != null)
        {
            dummy.transform.position = position;
            dummy.SetActive(true);
        }
    }
}
