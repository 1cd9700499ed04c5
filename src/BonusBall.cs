/// <summary>
/// A ball touching it adds one ball for the next turn and leaves a dummy that drops to the floor.
/// </summary>
public class BonusBall : BoardItem
{
    public void Init()
    {
        InitItem(0, null);
    }

    public void MoveBonusBall(bool isRevive)
    {
        Move(isRevive, null);
    }

    public void Collect()
    {
        if (Manager.stageManager != null)
        {
            Manager.stageManager.AddBall();
        }

        GameManager.PlayBonusSound();
        Manager.RemoveBonusTemp(this);
        Remove(() => Manager.RemoveBonusBall(this));
    }
}
