/*
 * Shows the dwarf's level-gated ability icons and applies three one-shot abilities to the HUD's
 * current hero. Each trigger reads the hero from HudManager, applies a new buff object, adds it to
 * the hero's Buffs list, spawns a short-lived effect and shows floating text. Last Stand grants
 * action points, See Through grants luck damage and Dash grants extra damage scaled by level. The
 * three used flags are shared between DisplayBuff and the triggers. Nothing in this class clears
 * them, so each ability fires at most once per instance. A trigger does not refresh the icons, so
 * DisplayBuff has to run again to hide a used one.
 */
using Pixelplacement;
using UnityEngine;
using UnityEngine.UI;


namespace ELVABEX
{
    public class DwarfBuffTrigger : MonoBehaviour
    {
        [HideInInspector]
        public Hero hero=null;

        bool isLastStandBuffUsed;
        bool isSeeTroughBuffUsed;
        bool isDashBuffUsed;

        /// <summary>
        /// Indexed by position in the child hierarchy: 0 is Last Stand, 1 is See Through and 2 is
        /// Dash.
        /// </summary>
        AbilityDisplay[] buffs = null;

        private Vector3 effectOffset=new Vector3(0,-0.5f,0);
        private Vector3 floatingTextOffset = new Vector3(0, 2.0f, 0);

        private float buffEffectTime = 3;//seconds

        public GameObject LastStandBuffEffect;
        public GameObject SeeThroughEffect;
        public GameObject DashEffect;

        public GameObject FloatingTextPrefab;
        private int luckAttackFactor=30;


        private int luckDamage=20;
        private int actionPointFactor=1;
        private int dashDamage=2;
        private int seeThroughDuration;
   
        // Start is called before the first frame update
        public void Start()
        {
        }

        private void Awake()
        {
            // Cached here because the icons are switched off later, and GetComponentsInChildren
            // skips inactive children by default.
            buffs = this.gameObject.GetComponentsInChildren<AbilityDisplay>();
        }

        private void HideAllBuffs()
        {
            if (buffs == null) return;
            foreach(AbilityDisplay d in buffs)
            {
                d.gameObject.SetActive(false);
            }
        }
        
        public void DisplayBuff()
        {
            HideAllBuffs();

            if (hero == null) return;

            if (buffs == null) return;

            // The tiers add icons cumulatively. Level 1 or 2 shows only icon 0, level 3 or 4 adds
            // icon 1, and level 5 or higher adds icon 2, so the array needs three entries. Level 0
            // shows none, and each used ability stays hidden.
            if (hero.Level >= 1 && isLastStandBuffUsed == false)
            {
                buffs[0].gameObject.SetActive(true);
            }

            if (hero.Level >= 3)
            {
                if (isLastStandBuffUsed == false) buffs[0].gameObject.SetActive(true);
                if (isSeeTroughBuffUsed == false) buffs[1].gameObject.SetActive(true);               
            }

            if (hero.Level >= 5)
            {
                if (isLastStandBuffUsed == false) buffs[0].gameObject.SetActive(true);
                if (isSeeTroughBuffUsed == false) buffs[1].gameObject.SetActive(true);
                if (isDashBuffUsed == false) buffs[2].gameObject.SetActive(true);
            }

        }
       

        public void TriggerLastStandBuff()
        {
            hero = HudManager.Instance.HeroUnit;
            if ( hero== null) return;
            if (isLastStandBuffUsed == false)
            {
                isLastStandBuffUsed = true;
                // Grants actionPointFactor (1) action point and keeps the buff on the hero's list
                // after applying it.
                ActionPointBuff actionPointBuff = new ActionPointBuff(0, actionPointFactor);
                actionPointBuff.Apply(hero);
                hero.Buffs.Add(actionPointBuff);

                if (LastStandBuffEffect != null)
                {
                    // Parenting the effect to the hero makes it follow the unit, and it is
                    // destroyed after buffEffectTime (3 s).
                    GameObject go=Instantiate(LastStandBuffEffect, hero.transform.position+effectOffset, Quaternion.identity);
                    go.transform.parent = hero.transform;
                    Destroy(go, buffEffectTime);
                }

                string displayText= string.Format("+{0} Action", actionPointFactor);
                ShowFloatingText(displayText, Color.blue, hero);
            }
        }

    
        /// <summary>
        /// Tiers by level: 2 below level 7 (including level 0 or less), 3 at levels 7 and 8, and 4
        /// from level 9 upward.
        /// </summary>
        private int GetLuckAttackDamage(int heroLevel)
        {
            int damage = 2;

            if (heroLevel >= 1)
            {
                damage = 2;
            }
            
            if (heroLevel >= 7)
            {
                damage = 3;
            }
            if (heroLevel >= 9)
            {
                damage = 4;
            }

            return damage;
        }

        private void ShowFloatingText(string displayText, Color color, Hero hero)
        {
            // Passes 0 as the last argument for every message from this class.
            GuiController.Instance.ShowFloatingText(displayText, color, hero, 0f);

        }

        public void TriggerSeeThroughAbility()
        {
            Debug.Log("Drawf->TriggerSeeThroughAbility");
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;
            if (isSeeTroughBuffUsed == false)    
            {
                isSeeTroughBuffUsed = true;

                // seeThroughDuration is never assigned in this class, so 0 is passed along with
                // the luck factor of 30, which the text shows as "+30 Luck Damage".
                LuckAttackBuff losAttackBuff = new LuckAttackBuff(seeThroughDuration, luckAttackFactor);
                losAttackBuff.Apply(hero);
                hero.Buffs.Add(losAttackBuff);

                if (SeeThroughEffect != null)
                {

                    GameObject go = Instantiate(SeeThroughEffect, hero.transform.position + effectOffset, Quaternion.identity);
                    go.transform.parent = hero.transform;
                    Destroy(go, buffEffectTime);
                }

              
                string displayText= string.Format("+{0} Luck Damage", luckAttackFactor);
                ShowFloatingText(displayText, Color.blue, hero);
            }

        }

        public void TriggerDashAbility()
        {
            Debug.Log("Drawf->TriggerDashAbility");
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;
           
            if(isDashBuffUsed == false)
            {
                isDashBuffUsed = true;

                // Recomputed from the hero's current level on each trigger, so the field and the
                // floating text always match the applied buff.
                dashDamage = GetDashDamage(hero.Level);
                AttackBuff attackBuff = new AttackBuff(0, dashDamage);// next attack buff
                attackBuff.Apply(hero);
                hero.Buffs.Add(attackBuff);

                if (DashEffect != null)
                {
                    GameObject go=Instantiate(DashEffect, hero.transform.position + effectOffset, Quaternion.identity);
                    go.transform.parent = hero.transform;
                    Destroy(go, buffEffectTime);
                }


               
                string displayText= string.Format("+{0} Damage",  dashDamage);
                ShowFloatingText(displayText, Color.red, hero);//attack color red
            }
        }

        /// <summary>
        /// Tiers by level: 20 below level 7, 30 at levels 7 and 8, and 40 from level 9 upward. For
        /// example, a level 8 hero gets 30.
        /// </summary>
        private int GetDashDamage(int heroLevel)
        {
            int damage = 20;

            if (heroLevel >= 1)
            {
                damage = 20;
            }

            if (heroLevel >= 7)
            {
                damage = 30;
            }
            if (heroLevel >= 9)
            {
                damage = 40;
            }

            return damage;
        }
    }
}
