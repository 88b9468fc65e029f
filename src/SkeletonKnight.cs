/*
 * Counts turns while its unit is alive and, on every AttackBuffFreq-th turn start, gives each
 * living Skeleton enemy a one-time attack bonus with effect, sound and floating text. It
 * subscribes to the grid's turn events in Start and acts only on TurnStarted.
 */
using System;
using UnityEngine;

public class SkeletonKnight : Skeleton
{
    MyUnit mu;
    public int AttackBuffFreq = 2;
    /// <summary>
    /// Starts at 1 and is incremented before the check, so with AttackBuffFreq 2 the first turn
    /// start gives 2 % 2 == 0 and buffs, and then every second turn does.
    /// </summary>
    private int turnCount = 1;
    int attackFactor = 1;

    void Start()
    {
        mu = GetComponent<MyUnit>();
        Pixelplacement.Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
        Pixelplacement.Singleton<GuiController>.Instance.CellGrid.TurnEnded += CellGrid_TurnEnded;
    }

    private void CellGrid_TurnEnded(object sender, EventArgs e)
    {
    }

    private void IncreaseAttack()
    {
        if (mu == null)
        {
            return;
        }
        if (mu.IsDead)
        {
            return;
        }

        turnCount++;

        if (turnCount % AttackBuffFreq == 0)
        {
            var enemies = Pixelplacement.Singleton<GuiController>.Instance.FetchAllEnemeies(false);
            foreach(var e in enemies)
            {
                var sk = e.GetComponent<Skeleton>();
                if (sk != null)
                {
                    if (!e.IsDead)
                    {
                        // The flag lets each enemy get the bonus only once, so later buff turns
                        // skip enemies that already have it.
                        if (!e.Is1AttackAdded)
                        {
                            e.Is1AttackAdded = true;
                            e.TotalAttackFactor += attackFactor;
                            e.AttackFactor += attackFactor;
                            e.ShowAttackOrDefendNum(true, e.AttackFactor);

                            Pixelplacement.Singleton<GuiController>.Instance.ShowEnemyBuffEffect(e);
                            Pixelplacement.Singleton<ELVABEX.SoundManager>.Instance.PlayEnemyBuffSound();
                            Pixelplacement.Singleton<GuiController>.Instance.ShowFloatingText($"+{attackFactor} Attack", Color.white, e, 0f);
                        }
                    }
                    // Runs for every Skeleton found, including dead or already buffed ones, so the
                    // animation can be triggered several times in one buff turn.
                    mu.TriggerAnimation("Summon");
                }
            }
        }
    }

    private void CellGrid_TurnStarted(object sender, EventArgs e)
    {
        IncreaseAttack();
    }
}
