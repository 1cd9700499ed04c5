using System.Collections;
using UnityEngine;

/// <summary>
/// A shot ball. It waits its delay, then moves by circle casts: off walls and bricks it bounces, a
/// shield sends it straight back, a bonus ball is collected on the way, a black hole swallows it and
/// the floor lands it. It hits for as many balls as it stands for.
/// </summary>
public class Ball : MonoBehaviour
{
    public float radius = 12.0f;
    public LayerMask hitLayer;
    public float gatherTime = 0.15f;

    private int count = 1;
    private float speed = 800.0f;
    private Vector2 direction = Vector2.up;
    private bool isMove = false;
    private BallManager manager;

    public void Init(int count, float speed, float delay, Vector2 direction)
    {
        this.count = count;
        this.speed = speed;
        this.direction = direction.normalized;

        if (manager == null)
        {
            manager = transform.parent.GetComponent<BallManager>();
        }

        isMove = false;
        gameObject.SetActive(true);
        StartCoroutine(Launch(delay));
    }

    private IEnumerator Launch(float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        isMove = true;
    }

    void Update()
    {
        if (!isMove)
        {
            return;
        }

        float distance = speed * Time.deltaTime;

        // A few contacts a frame at most; what is left of the distance goes on after each one.
        for (int i = 0; i < 8 && isMove && distance > 0; i++)
        {
            RaycastHit2D hit = Physics2D.CircleCast(transform.position, radius, direction, distance, hitLayer.value);

            if (hit.collider == null)
            {
                transform.position += (Vector3)(direction * distance);
                break;
            }

            // Stops just short of the surface, so the next cast starts clear of it.
            transform.position += (Vector3)(direction * Mathf.Max(hit.distance - 0.01f, 0));
            distance -= hit.distance;

            OnHit(hit);
        }
    }

    private void OnHit(RaycastHit2D hit)
    {
        GameObject target = hit.collider.gameObject;

        if (target.CompareTag("Floor"))
        {
            isMove = false;
            manager.LandBall(this);
            StartCoroutine(Gather());
            return;
        }

        BonusBall bonus = target.GetComponent<BonusBall>();
        if (bonus != null)
        {
            bonus.Collect();
            return;
        }

        BlackHole blackHole = target.GetComponent<BlackHole>();
        if (blackHole != null)
        {
            // Swallowed: back to the launch point without setting it.
            blackHole.Swallow();
            isMove = false;
            StartCoroutine(Gather());
            return;
        }

        ReflectShield shield = target.GetComponent<ReflectShield>();
        if (shield != null)
        {
            shield.Hit(count);
            direction = -direction;
            return;
        }

        Brick brick = target.GetComponent<Brick>();
        if (brick != null)
        {
            brick.Hit(count);
        }
        else if (target.CompareTag("Wall"))
        {
            GameManager.PlayWallSound();
        }

        direction = Vector2.Reflect(direction, hit.normal);
    }

    private IEnumerator Gather()
    {
        Vector3 from = transform.position;
        Vector3 to = manager.GetPosition();

        for (float time = 0; time < gatherTime; time += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(from, to, time / gatherTime);
            yield return null;
        }

        manager.ReturnBall(this);
    }
}
