/*
 * Base for scroll rows; subclasses override UpdateItem to bind a data index.
 */
using UnityEngine;

public class InfiniteScrollItem : MonoBehaviour
{
    public virtual void UpdateItem(int index, object data) { }
}
