/*
 * A brick that on each hit plays sounds, pays gold for types 1 and 2 and loses HP through the
 * shared BoardItem rules. At 0 HP it asks its BrickManager to drop it twice: once at once, and
 * again after the poof. A type 2 brick then also breaks its neighbours.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A brick: type 0 normal, 1 gold (1 gold a hit), 2 big gold bomb that breaks the eight cells around
/// it when it goes.
/// </summary>
public class Brick : BoardItem
{
    private int type;

    public void Init(int type, int hp, Text counter)
    {
        this.type = type;
        InitItem(hp, counter);
    }

    public int GetBrickType()
    {
        return type;
    }

    public void MoveBrick(bool isRevive)
    {
        // Once the move and its extra frame end, MoveEndBricks hears from this brick and is told
        // whether it was a revive.
        Move(isRevive, () => Manager.MoveEndBricks(this, isRevive));
    }

    public void Hit(int damage)
    {
        if (hp <= 0)
        {
            return;
        }

        GameManager.PlayBrickSound();

        // Gold comes on every hit that gets past the HP check, the killing one too, so a gold
        // brick with 3 HP hit for 1 each time pays 3 gold.
        if (type == 1 || type == 2)
        {
            if (GameManager.Instance != null)
            {
                GameManager.Instance.AddGold(1);
            }
            GameManager.PlayGoldBrickSound();
        }

        if (Damage(damage))
        {
            Manager.RemoveBrickTemp(this);
            Remove(() => Manager.RemoveBrick(this));

            if (type == 2)
            {
                // Explode runs after Remove has turned this collider off, so the overlap search no
                // longer finds this brick.
                Explode();
            }
        }
    }

    private void Explode()
    {
        GameManager.PlayBombSound();

        for (int x = -1; x <= 1; x++)
        {
            for (int y = -1; y <= 1; y++)
            {
                // The nine cell centres are offsets of -1, 0 and 1 brick width and height, the
                // brick's own cell included.
                Vector2 cell = transform.position + new Vector3(x * Manager.brickWidth, y * Manager.brickHeight, 0);

                foreach (Collider2D hitArea in Physics2D.OverlapCircleAll(cell, 1.0f, 1 << gameObject.layer))
                {
                    Brick brick = hitArea.GetComponent<Brick>();
                    if (brick != null && brick != this)
                    {
                        // Hitting a neighbour for its full HP brings it to 0, so a type 2
                        // neighbour explodes in turn. A brick caught by two circles is hit once,
                        // because the second Hit meets hp 0 and returns.
                        brick.Hit(brick.GetHP());
                    }
                }
            }
        }
    }
}
