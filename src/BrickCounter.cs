/*
 * Hands out a Text for a board item's HP, reusing the first inactive one in the pool or
 * instantiating a new one under this object. A text goes back into the pool when its item sets it
 * inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pools the HP texts that the bricks place over themselves.
/// </summary>
public class BrickCounter : MonoBehaviour
{
    public Text prefabCounter = null;

    private List<Text> counterObjects = new List<Text>();

    public Text GetCounter()
    {
        Text currentGameObject = null;
        for (int i = 0; i < counterObjects.Count; i++)
        {
            currentGameObject = counterObjects[i];
            if (!currentGameObject.gameObject.activeSelf)
            {
                currentGameObject.gameObject.SetActive(true);
                return currentGameObject;
            }
        }

        currentGameObject = Instantiate(prefabCounter);
        // With worldPositionStays false, the prefab keeps its local position, rotation and scale
        // relative to this object.
        currentGameObject.transform.SetParent(transform, false);
        currentGameObject.gameObject.SetActive(true);
        counterObjects.Add(currentGameObject);
        return currentGameObject;
    }
}
