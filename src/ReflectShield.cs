using UnityEngine.UI;

/// <summary>
/// A block that sends a ball straight back the way it came and loses HP like a brick.
/// </summary>
public class ReflectShield : BoardItem
{
    public void Init(int hp, Text counter)
    {
        InitItem(hp, counter);
    }

    public void MoveReflect(bool isRevive)
    {
        Move(isRevive, null);
    }

    public void Hit(int damage)
    {
        if (hp <= 0)
        {
            return;
        }

        GameManager.PlayBrickSound();

        if (Damage(damage))
        {
            Manager.RemoveReflectTemp(this);
            Remove(() => Manager.RemoveReflect(this));
        }
    }
}
