using UnityEngine;

/// <summary>
/// The ball a collected bonus leaves: it drops to the floor line and is picked up at the launch point
/// when the turn ends.
/// </summary>
public class BonusDummy : BoardItem
{
    private BrickManager manager;

    public void Init(Vector3 from, Vector3 to, BrickManager manager)
    {
        this.manager = manager;
        transform.position = from;
        gameObject.SetActive(true);

        StopAllCoroutines();
        StartCoroutine(MoveTo(new Vector3(from.x, to.y, from.z), null));
    }

    public void Pickup(Vector3 position)
    {
        StopAllCoroutines();
        StartCoroutine(MoveTo(position, () => manager.PickupDummy(this)));
    }
}
