/*
 * Shows and hides a popup object, keeping isShow in step with Unity's enable and disable callbacks
 * and playing the animator states named by showName and hideName.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupBase : MonoBehaviour
{
    [Header("Popup Setting")]
    public Animator animator;
    [HideInInspector]
    public bool isShow = false;

    public string showName = "POP_on";
    public string hideName = "POP_off";

    public virtual void OnEnable()
    {
        isShow = true;
        GameManager.PlayButtonSound();
    }

    void OnDisable()
    {
        isShow = false;
    }

    public virtual void Show()
    {
        gameObject.SetActive (true);

        if (animator != null)
        {
            animator.Play (showName);
        }
    }

    public virtual void Hide()
    {
        GameManager.PlayButtonSound ();

        if (animator != null)
        {
            // The object stays active here, so isShow remains true until it is disabled elsewhere.
            animator.Play (hideName);
        } 
        else
        {
            gameObject.SetActive (false);
        }
    }

    public virtual void Backkey()
    {
        Hide();
    }
}
