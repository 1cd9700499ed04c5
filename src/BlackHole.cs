using UnityEngine.UI;

/// <summary>
/// Swallows each ball that enters it, one HP a ball, and hides at 0.
/// </summary>
public class BlackHole : BoardItem
{
    public void Init(int hp, Text counter)
    {
        InitItem(hp, counter);
    }

    public void MoveBlackHole(bool isRevive)
    {
        Move(isRevive, null);
    }

    public void Swallow()
    {
        if (hp <= 0)
        {
            return;
        }

        GameManager.PlayBlackHoleInSound();

        if (Damage(1))
        {
            GameManager.PlayBlackHoleHideSound();
            Manager.RemoveBlackHoleTemp(this);
            Remove(() => Manager.RemoveBlackHole(this));
        }
    }
}
