/*
 * Buffs AncientWarrior units at the start of turns. Every AttackBuffFreq-th TurnStarted event,
 * each living AncientWarrior returned by FetchAllEnemeies that has no bonus yet gains attackFactor
 * attack, with effect, sound and floating text, and this unit plays its Summon trigger.
 */
using System.Collections.Generic;
using System;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX {
	public class AncientQueen : AncientWarrior {
		public int AttackBuffFreq = 2;
		/// <summary>
		/// Starts at 1 and is raised before the check, so with AttackBuffFreq 2 the first turn
		/// start makes it 2 and buffs at once, then again on turn starts 3, 5 and so on.
		/// </summary>
		private int turnCount = 1;
		private int attackFactor = 1;

		private MyUnit mu;

		private void Start() {
			mu = GetComponent<MyUnit>();
			Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
			Singleton<GuiController>.Instance.CellGrid.TurnEnded += CellGrid_TurnEnded;
		}

		private void CellGrid_TurnEnded(object sender, EventArgs e) {
		}

		private void IncreaseAttack() {
			if (mu == null) return;
			if (mu.IsDead) return;

			turnCount++;

			if (turnCount % AttackBuffFreq == 0) {
				List<MyUnit> enemies = Singleton<GuiController>.Instance.FetchAllEnemeies (false);
				foreach (var enemy in enemies) {
					if (enemy.GetComponent<AncientWarrior> () == null)
						continue;
					if (!enemy.IsDead && !enemy.Is1AttackAdded) {
						// Set before the bonus, so this method gives each unit the bonus at most
						// once.
						enemy.Is1AttackAdded = true;
						enemy.TotalAttackFactor += attackFactor;
						enemy.AttackFactor += attackFactor;
						enemy.ShowAttackOrDefendNum (true, enemy.AttackFactor);
						Singleton<GuiController>.Instance.ShowEnemyBuffEffect (enemy);
						Singleton<SoundManager>.Instance.PlayEnemyBuffSound ();
						Singleton<GuiController>.Instance.ShowFloatingText(string.Format("+{0} Attack", attackFactor), Color.white, enemy);
					}
					mu.TriggerAnimation ("Summon");
				}
			}
		}
		private void CellGrid_TurnStarted(object sender, EventArgs e) {
			IncreaseAttack ();
		}
	}
}
