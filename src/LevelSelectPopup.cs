/*
 * Offers to start the game from a later row for a gold price, based on the best score. Show builds
 * a cost table with one entry per 50 rows of score, picks the deepest entry the player can afford,
 * and shows its row count and price. When the score is under 50, Show starts a normal game
 * instead. JumpGame spends the price or opens the purchase popup, and CheckGold recolours the
 * price while gold changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectPopup : PopupBase
{
    public TitleManager manager;

    public InAppSelectPopup iap;

    public Text rows;
    public Text price;

    int jumpRows = 0;
    int[] goldTable;

    /// <summary>
    /// Price shown and spent by JumpGame; Show overwrites it.
    /// </summary>
    int needGold = 999999;

    public override void OnEnable()
    {
        base.OnEnable();

        GameManager.Instance.actionGoldChange += CheckGold;
    }

    void OnDisable()
    {
        GameManager.Instance.actionGoldChange -= CheckGold;
    }

    public override void Show()
    {
        if (GameManager.Instance != null)
        {
            var curGold = GameManager.Instance.GetGold();

            var curScore = GameManager.Instance.GetScore();

            // 50줄마다 비용이 다름
            var rows = curScore / 50;
            // Stays -1 when no table entry is affordable.
            var canRow = -1;
            jumpRows = rows;

            // A best score under 50 gives rows 0, which skips the popup and falls through to
            // PlayGame.
            if (rows > 0)
            {
                goldTable = new int[rows];
                var jumpCost = 1000;

                for (int i = 0; i < rows; i++)
                {
                    if (i == 0)
                    {
                        goldTable[i] = 200;
                    }
                    else if (i == 1)
                    {
                        goldTable[i] = 500;
                    }
                    else
                    {
                        // 비용의 경우
                        // 1000 * (줄 수  - 2)

                        jumpCost += 1000 * (i - 2);
                        // Costs grow by a rising step: indices 2, 3, 4 and 5 cost 1000, 2000, 4000
                        // and 7000.
                        goldTable[i] = jumpCost;
                    }

                    // If nothing is affordable, this keeps the last, most expensive entry, which
                    // matches jumpRows still equal to rows.
                    needGold = goldTable[i];

                    // Costs rise with i, so the last index that passes this test is the deepest
                    // affordable one.
                    if (goldTable[i] <= curGold)
                    {
                        canRow = i;
                    }
                }

                // Example: a score of 230 gives rows 4 with costs 200, 500, 1000 and 2000. With
                // 1200 gold, canRow is 2, so the jump is 150 rows for 1000 gold.
                if (canRow > -1)
                {
                    jumpRows = canRow + 1;

                    // 해당 줄이 얼마인지 확인    
                    needGold = goldTable[canRow];
                }

                if (this.rows != null)
                {
                    this.rows.text = string.Format("{0} Rows", jumpRows * 50);
                }

                if (price != null)
                {
                    price.text = needGold.ToString("#,##0");
                }

                // Colours the price for the current balance before the popup appears.
                CheckGold(curGold);

                base.Show();

                return;
            }
        }

        PlayGame();
    }

    public void PlayGame()
    {
        if (manager != null)
        {
            manager.Play(1);
        }
    }

    public void JumpGame()
    {
        if (GameManager.Instance != null)
        {
            // When SpendGold returns false, the player is sent to the purchase popup instead.
            if (GameManager.Instance.SpendGold(needGold))
            {
                if (manager != null)
                {
                    // Play takes a starting row: 1 for a normal game or a multiple of 50 for a
                    // jump.
                    manager.Play(jumpRows * 50);
                }
            }
            else
            {
                if (iap != null)
                {
                    iap.Show();
                }
            }
        }
    }

    private void CheckGold(int value)
    {
        if (price != null)
        {
            if (value >= needGold)
            {
                price.color = Color.white;
            }
            else
            {
                price.color = Color.red;
            }
        }
    }
}
