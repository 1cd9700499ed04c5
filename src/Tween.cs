using System;
using UnityEngine;

/// <summary>
/// Plays from 0 each time it is enabled and applies elapsed / duration every frame. A looping tween
/// starts over; a one-shot one applies 1, calls CompleteAction and disables itself.
/// </summary>
public abstract class Tween : MonoBehaviour
{
    public float duration = 1.0f;
    public bool isLoop = false;
    public Action CompleteAction;

    private float elapsed;

    void OnEnable()
    {
        elapsed = 0;
    }

    public virtual void Start()
    {
        Apply(0);
    }

    void Update()
    {
        elapsed += Time.deltaTime;

        if (elapsed < duration)
        {
            Apply(elapsed / duration);
        }
        else if (isLoop)
        {
            elapsed = duration > 0 ? elapsed % duration : 0;
            Apply(duration > 0 ? elapsed / duration : 1);
        }
        else
        {
            Apply(1);
            enabled = false;

            if (CompleteAction != null)
            {
                CompleteAction();
            }
        }
    }

    public abstract void Apply(float percentage);
}
