/*
 * Marks the attached MyUnit as just spawned and as an elite boss, and runs the before-battle hook
 * at once. It also subscribes so that the "HeroesInPosition" event runs the battle-start hook,
 * which plays the unit's taunt animation. Both hooks are virtual.
 */
using TigerForge;
using UnityEngine;

public class EnemyBoss : MonoBehaviour
{
    [HideInInspector]
    public MyUnit mu;
    // Start is called before the first frame update
    void Start()
    {
        mu = GetComponent<MyUnit>();
        if (mu != null)
        {
            mu.IsJustSpawned = true;
            mu.IsEliteEnemyBoss = true;
        }
        TriggerBeforeBattleAnimation();
        EventManager.StartListening("HeroesInPosition", TriggerBattleStartAnimation);
    }
    public virtual void TriggerBeforeBattleAnimation()
    {

    }
    public virtual void TriggerBattleStartAnimation()
    {
        if(mu!=null)
                mu.RunTauntAnimation();
    }
}
