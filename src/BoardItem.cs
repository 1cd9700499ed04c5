using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the things on the board share: HP shown by a counter that follows them, a move of one row
/// down (or four up after a revive) and a removal after their poof. They reach their BrickManager
/// through their parent, since GetBrick and the other getters parent them to it.
/// </summary>
public abstract class BoardItem : MonoBehaviour
{
    public float moveTime = 0.2f;
    public float removeDelay = 0.2f;

    protected int hp;
    protected Text counter;

    private BrickManager manager;

    protected BrickManager Manager
    {
        get
        {
            if (manager == null && transform.parent != null)
            {
                manager = transform.parent.GetComponent<BrickManager>();
            }
            return manager;
        }
    }

    protected void InitItem(int hp, Text counter)
    {
        this.hp = hp;
        this.counter = counter;

        Collider2D hitArea = GetComponent<Collider2D>();
        if (hitArea != null)
        {
            hitArea.enabled = true;
        }

        gameObject.SetActive(true);
        UpdateCounter();
    }

    public int GetHP()
    {
        return hp;
    }

    /// <summary>
    /// Takes the damage off HP; true when this hit brought it to 0.
    /// </summary>
    protected bool Damage(int damage)
    {
        if (hp <= 0)
        {
            return false;
        }

        hp = Mathf.Max(hp - damage, 0);
        UpdateCounter();
        return hp == 0;
    }

    protected void UpdateCounter()
    {
        if (counter != null)
        {
            counter.text = hp.ToString();
            counter.transform.position = transform.position;
        }
    }

    void LateUpdate()
    {
        if (counter != null)
        {
            counter.transform.position = transform.position;
        }
    }

    void OnDisable()
    {
        ReturnCounter();
    }

    private void ReturnCounter()
    {
        if (counter != null)
        {
            counter.gameObject.SetActive(false);
            counter = null;
        }
    }

    protected void Move(bool isRevive, Action onEnd)
    {
        float step = Manager.brickHeight * (isRevive ? 4 : -1);
        StartCoroutine(MoveTo(transform.position + Vector3.up * step, onEnd));
    }

    protected IEnumerator MoveTo(Vector3 to, Action onEnd)
    {
        Vector3 from = transform.position;

        for (float time = 0; time < moveTime; time += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(from, to, time / moveTime);
            yield return null;
        }
        transform.position = to;

        // Reports a frame later, once everything that moved with it has arrived too.
        yield return null;

        if (onEnd != null)
        {
            onEnd();
        }
    }

    /// <summary>
    /// Hit area off and counter back at once, then onRemoved after the poof.
    /// </summary>
    protected void Remove(Action onRemoved)
    {
        Collider2D hitArea = GetComponent<Collider2D>();
        if (hitArea != null)
        {
            hitArea.enabled = false;
        }

        ReturnCounter();
        StartCoroutine(RemoveAsync(onRemoved));
    }

    private IEnumerator RemoveAsync(Action onRemoved)
    {
        yield return new WaitForSeconds(removeDelay);
        onRemoved();
    }
}
