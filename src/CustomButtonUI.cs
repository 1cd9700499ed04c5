/*
 * Mirrors a Button's interactable state onto a highlight object and, under a colour-tint
 * transition, onto extra graphics, each using its own ColorBlock's disabled or normal colour.
 * Start syncs once, then Update syncs again only when the cached flag differs from the button.
 * ExecuteInEditMode makes this also run in the editor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CustomButtonUI : MonoBehaviour
{
    public Button targetButton;
    public GameObject highlight;
    public List<CustomGraphicInfo> graphics;
    /// <summary>
    /// Cached copy of targetButton.interactable, so Update rewrites colours only on a change.
    /// </summary>
    bool interactable;
    // Use this for initialization
    void Start()
    {
        Sync();
    }

    // Update is called once per frame
    void Update()
    {
        if (targetButton != null)
        {
            if (interactable != targetButton.interactable)
            {
                Sync();
            }
        }
    }

    void Sync()
    {
        if (targetButton == null)
        {
            return;
        }
        interactable = targetButton.interactable;
        UpdateGraphic();
    }

    void UpdateGraphic()
    {
        if (targetButton == null)
        {
            return;
        }
        else if (highlight != null)
        {
            highlight.SetActive(interactable);
        }
        // Other transition modes leave the listed graphics' colours untouched.
        if (targetButton.transition == Selectable.Transition.ColorTint)
        {
            for (int i = 0; i < graphics.Count; i++)
            {
                if (graphics[i].targetGraphic != null)
                {
                    if (!interactable)
                    {
                        graphics[i].targetGraphic.color = graphics[i].colorBlock.disabledColor;
                    }
                    else
                    {
                        graphics[i].targetGraphic.color = graphics[i].colorBlock.normalColor;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unity calls this when the component is added or reset, filling targetButton from the same
    /// GameObject.
    /// </summary>
    private void Reset()
    {
        targetButton = GetComponent<Button>();
    }
}

[Serializable]
public class CustomGraphicInfo
{
    public Graphic targetGraphic;
    public ColorBlock colorBlock;

    public CustomGraphicInfo()
    {
        targetGraphic = null;
        // New list entries start with Unity's default colours instead of all-zero ones.
        colorBlock = ColorBlock.defaultColorBlock;
    }
}
