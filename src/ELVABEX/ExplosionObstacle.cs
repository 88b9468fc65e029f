/*
 * Makes a destructible obstacle occupy its grid cell and lose a fixed 100 points whenever a magic
 * projectile collides with it, unless a Knight fires from an adjacent cell. Start marks the cell
 * taken and hides the health bar. On each hit, the cell is freed first if the damage will finish
 * the obstacle; the damage is then applied and the bar animates to the fraction that remains.
 */
using DestroyIt;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX {
public class ExplosionObstacle : MonoBehaviour {
    private int damageHitPoint = 100;

    private float barUpdateTime = 1.0f;

    public GameObject HealthBarObj;

    public Cell ObCell;

    private void Start() {
        // The obstacle stands on its cell until it is destroyed: a move onto it is refused.
        ObCell.IsTaken = true;
        ObCell.UnitOnCell = gameObject;
        if (HealthBarObj == null) {
            return;
        }
        HealthBarObj.SetActive(false);
    }

    private void OnCollisionEnter(Collision collision) {
        if (collision == null) {
            return;
        }
        GameObject collObj = collision.gameObject;
        if (collObj == null) {
            return;
        }
        MagicProjectileScript mb = collObj.GetComponent<MagicProjectileScript>();
        if (mb == null) {
            return;
        }
        if (mb.Attacker == null) {
            return;
        }

        //a knight attacking from close range deals no damage
        if (mb.Attacker.name.Contains("Knight") && mb.Attacker.Cell.GetDistance(ObCell)<2) {
            return;
        }
        Destructible d = GetComponent<Destructible>();
        if (d == null) {
            return;
        }
        // The cell is freed before damage is applied: with 80 points left, 80 - 100 falls below
        // zero, so the cell is cleared and the destroyed obstacle no longer blocks moves.
        if (d.currentHitPoints - damageHitPoint <= 0 && ObCell!=null) {
            ObCell.ClearCellStatus();
        }
        d.ApplyDamage(damageHitPoint);

        Pixelplacement.Singleton<GuiController>.Instance.ShowDestroyObstacleEffect(d.transform.position);
        // Read after ApplyDamage, so this is the value that remains: 150 of 150 points drop to 50,
        // and the bar scales to a third.
        int hitBefore = d.currentHitPoints;
        int totalBefore = d.totalHitPoints;
        UpdateHpBar(hitBefore, totalBefore);
    }

    public void UpdateHpBar(int currentHit, int totalHit) {
        if (HealthBarObj == null) {
            return;
        }
        HealthBarObj.SetActive(true);
        Image[] imgs = GetComponentsInChildren<Image>();
        foreach (Image img in imgs) {
            if (img.name == "HealthBar") {
                // Negative remaining points clamp to zero, so the bar never takes a negative
                // scale.
                if (currentHit < 0) {
                    currentHit = 0;
                }
                img.transform.DOScaleX((float)currentHit / totalHit, barUpdateTime);
            }
        }
    }
}
}
