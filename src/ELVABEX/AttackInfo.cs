using UnityEngine;
using TMPro;

namespace ELVABEX
{
  public class AttackInfo : MonoBehaviour
  {
    public Unit Attacker;
    public Unit defender;
    [SerializeField]
    private Camera uiCamera;

    //点击攻击按钮后，显示攻击面板
    public void Display(Unit attacker, Unit defender)
    {

      // Chance to hit is measured from the attacker's cell; at zero or below the panel keeps its
      // old text and stays as it was.
      var ChanceOfHit = defender.GetChanceToHit(attacker.Cell);
      var DamageInflicted = attacker.AttackFactor;
      // If the chance to hit is 0%, then do not show us this button
      if (ChanceOfHit <= 0)
      {
        return;
      }

      // Child texts are found by a substring of their names, so renaming the TMP objects silently
      // stops them updating. The hidden ones count too: the panel is shown only after they are filled.
      foreach (var text in GetComponentsInChildren<TMP_Text>(true))
      {
        if (text.name.Contains("ChanceToHitText"))
        {
          text.text = ChanceOfHit.ToString();
        }

        if (text.name.Contains("DamageText"))
        {
          text.text = DamageInflicted.ToString();
        }

        if (text.name.Contains("AttackTargetText"))
        {
          var targetUnit = defender.GetComponent<MyUnit>();
          if (targetUnit != null)
          {
            text.text = targetUnit.UnitName;
          }
        }
      }

      gameObject.SetActive(true);
    }

    //隐藏攻击面板
    public void Hide()
    {
      // Only the two numbers are cleared; the target name and the panel's active state stay as
      // they are.
      foreach (var text in GetComponentsInChildren<TMP_Text>())
      {
        if (text.name.Contains("ChanceToHitText") || text.name.Contains("DamageText"))
        {
          text.text = string.Empty;
        }
      }
    }
  }
}
