/*
 * Drives the visible side of a unit's actions from a child object of that unit: footstep sounds,
 * bar updates on hit and block, death slow motion and removal, and attack effects. Start and Hit
 * read the attacker, its Defender and its AttackGroundCell from the parent Unit. Hit then spawns a
 * projectile or hit effect that goes to whichever target is set. Hit also zeroes
 * GuiController.NumOfKilledByHit, Die adds one for each enemy that dies, and ShowNumOfKilled reads
 * the count three seconds after a hero's hit to show a kill-streak message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MEC;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX
{
  public class AnimationEventHandler : MonoBehaviour
  {
    /// <summary>
    /// Used only as a gate in FootR and FootL; the clip itself plays through SoundManager.
    /// </summary>
    private AudioSource audio;
    private float defaultSpeed = 800f;
    private Unit defender;

    /// <summary>
    /// Cell the attacker aims at when there is no unit to hit; it becomes the target whenever
    /// Defender is null.
    /// </summary>
    private Cell defenderObstacle;

    // Attacker Info
    private Unit attacker;

    //Effects
    private RaycastHit hit;
    //小子弹的预制
    public GameObject ProjectilePrefab;
    //大子弹的预制
    public GameObject SlashObj;
    //近战用的子弹预制
    public GameObject MeleeProjectilePrefab;
    //我的角色
    MyUnit myUnit;
    [Header("Slow Motion")]
    public string identifier = "";
    public GameObject DieEffect;
    //格挡效果的预制
    public GameObject BlockEffect;
    //受击效果的预制
    public GameObject HitEffect;
    //受击掉血
    public GameObject GetHitEffect;
    public GameObject TrailEffect;
    //文本指示的预制，比如+血量
    public GameObject FloatingTextPrefab;

    //尸体沉下去的速度,下沉
    float bodySinkSpeed;
    public Action callback;
    private Animator m_Animator;
    private string m_ClipName;
    private AnimatorClipInfo[] m_CurrentClipInfo;
    /// <summary>
    /// Aims hits one unit below a defender's position, while effectOffset1 aims half a unit above
    /// an obstacle cell.
    /// </summary>
    private Vector3 effectOffset = new Vector3(0f, -1f, 0f);
    private Vector3 effectOffset1 = new Vector3(0f, 0.5f, 0f);
    /// <summary>
    /// Added to the target's position, not the attacker's, so a wizard's ranged shot starts 15
    /// units above its target and falls onto it.
    /// </summary>
    private Vector3 wziardProjectileOffset = new Vector3(0f, 15f, 0f);
    private Vector3 knightProjectileOffset = new Vector3(0f, 3f, 0f);
    //默认的子弹运动速度
    private float hitTime = 0.5f;
    private Vector3 meleeAttackPartileScale = new Vector3(0.05f, 0.05f, 0.05f);
    private bool isMeleeAttack;

    private void Start()
    {
      audio = GetComponentInParent<AudioSource>();
      // Defender and AttackGroundCell are read only once here; Hit reads them again so each attack
      // uses the current target.
      defender = transform.parent.gameObject.GetComponent<Unit>().Defender;
      defenderObstacle = transform.parent.gameObject.GetComponent<Unit>().AttackGroundCell;
      attacker = transform.parent.gameObject.GetComponent<Unit>();
      myUnit = attacker as MyUnit;
    }

    public void EndClimbingLadder()
    {

    }

    public void Shoot()
    {
    }


    public void StartIdle()
    {
       
        if (TrailEffect != null) { TrailEffect.gameObject.GetComponent<ParticleSystem>().Stop(); }
        if (attacker == null) { return; }
        var tempHero = attacker.GetComponent<Hero>();
        if (tempHero == null) { return; }
        if (tempHero.RuneObj == null)
        {
            return;
        }
        tempHero.RuneObj.SetActive(true);

    }


    public void FootR() {
        if (TrailEffect != null) { TrailEffect.gameObject.GetComponent<ParticleSystem>().Play(); }
        if (audio == null) { return; }
        // myUnit is the parent Unit cast to MyUnit, so this needs that parent to be a MyUnit.
        AudioClip clip = Singleton<SoundManager>.Instance.GetRandomClip(myUnit.RunClips);
        if (clip != null)
            Singleton<SoundManager>.Instance.PlaySFX(clip);
    }

    public void FootL() {
        if (audio == null) { return; }
        AudioClip clip = Singleton<SoundManager>.Instance.GetRandomClip(myUnit.RunClips);
        if (clip != null)
            Singleton<SoundManager>.Instance.PlaySFX(clip);
    }

    //动画播放结束后回调
    public void StartDie()
    {
      if (myUnit == null)
      {
        return;
      }
      // Both point pools are forced to zero before the bar refresh so the bars show empty; the
      // slow motion started here lasts until MidDie calls EndSlowMotion.
      myUnit.LuckHitPoints = 0;
      myUnit.CurrentHitPoints = 0;
      UpdateLuckAndHealthBar();
      Singleton<GuiController>.Instance.StartSlowMotion();
    }

    public void GetHit()
    {
      // Bars refresh only while hit points remain and a FloatingTextPrefab is assigned. The hit
      // effect below is spawned either way, one unit below this object at half scale, and removed
      // after 5 seconds.
      if (FloatingTextPrefab && myUnit.CurrentHitPoints > 0)
      {
        UpdateLuckAndHealthBar();
      }
      if (GetHitEffect != null) {
        var effect = Instantiate(GetHitEffect, transform.position + effectOffset,
            transform.rotation) as GameObject;
        effect.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        Destroy(effect, 5);
      }
    }

    public void MidDie()
    {
      Singleton<GuiController>.Instance.EndSlowMotion();
    }

    public void Die()
    {
      var hero = myUnit.GetComponent<Hero>();
      if (hero == null)
      { //enemy dead
        // Enemies are hidden, not destroyed; their cell was freed when they died, so a unit that
        // has come onto it since keeps it. Heroes hand their death to Hero.Die instead.
        if (myUnit.EnableDeadExploded)
        {
          myUnit.TriggerDeathExplode();
        }
        Singleton<GuiController>.Instance.ShowBloodAndBoneExplosionEffect(myUnit.transform.position);
        Singleton<GuiController>.Instance.ShowSkeletonSpawnEffect(myUnit.transform.position);
        myUnit.gameObject.SetActive(false);

        // Counts enemies killed since the last Hit reset this to zero; ShowNumOfKilled turns the
        // count into a streak message.
        Singleton<GuiController>.Instance.NumOfKilledByHit++;
      }
      else
      {
        hero.Die();
      }
    }

    public void Block()
    {
      // Same gate as GetHit, but on luck points instead of hit points.
      if (FloatingTextPrefab && myUnit.LuckHitPoints > 0)
      {
        UpdateLuckAndHealthBar();
      }
    }

    void UpdateLuckAndHealthBar()
    {
      if (myUnit == null) { return; }
      myUnit.UpdateStatus(0);
    }

    public void EndClimbingLadderBottom()
    {
      // Turns the unit to face 180 degrees about the Y axis over half a second.
      if (myUnit != null)
        myUnit.transform.DORotate(new Vector3(0, 180, 0), 0.5f);
    }

    public void Hit()
    {
      if (gameObject == null) { return; }
      if (gameObject.transform.parent == null) { return; }
      defender = transform.parent.gameObject.GetComponent<Unit>().Defender;
      defenderObstacle = transform.parent.gameObject.GetComponent<Unit>().AttackGroundCell;
      attacker = transform.parent.gameObject.GetComponent<Unit>();
      myUnit = attacker as MyUnit;

      //计算攻击方向，计算火球方向
      if (defender == null && defenderObstacle == null) { return; }
      // A dead or dying attacker produces no effects and leaves the kill counter untouched.
      if (attacker == null || attacker.CurrentHitPoints <= 0 || attacker.IsDead) {
          return;
      }

      // Reset on every live hit, so a streak counts only deaths that come after the most recent
      // hit.
      Singleton<GuiController>.Instance.NumOfKilledByHit = 0;

      m_Animator = gameObject.GetComponent<Animator>();
      // Reads the first clip on layer 0, so a clip must be playing on that layer when Hit runs.
      m_CurrentClipInfo = m_Animator.GetCurrentAnimatorClipInfo(0);
      m_ClipName = m_CurrentClipInfo[0].clip.name;
      isMeleeAttack = false;
      // A Kick trigger marks the attack as melee. It then uses MeleeProjectilePrefab instead of
      // ProjectilePrefab and skips the wizard's raised start point. The defender's bars also
      // refresh at once if it has both a child Animator and a MyUnit.
      if (attacker.AnimationTriggerName == "Kick") {
          isMeleeAttack = true;
          if(defender == null && defenderObstacle == null) {
              Debug.LogWarning("[AnimationEventHandler.Hit] defender and defenderObstacle are both null!");
              return;
          }
          if(defender != null) {
              Animator animator = defender.GetComponentInChildren<Animator>();
              MyUnit defenderUnit = defender.GetComponent<MyUnit>();
              if(animator != null && defenderUnit != null) {
                  defenderUnit.UpdateStatus(0);
              }
          }
      }

      // The projectile path runs only when ProjectilePrefab is set, even for a melee kick; with no
      // ProjectilePrefab, only the HitEffect branch below can run.
      if (ProjectilePrefab != null)
      { //远程设置
        //计算开枪位置
        Vector3 raycastStartPoint = new Vector3();
        var tower = myUnit.GetComponent<Tower>();
        if (tower != null)
        {
          // Tower shots start at TowerHeight above the unit and fly for 1 second instead of the
          // default 0.5.
          raycastStartPoint = myUnit.transform.position + tower.TowerHeight;
          float towerLaunchDurationTime = 1;
          hitTime = towerLaunchDurationTime;
        }
        else
        {
          //灵魂冲击的发射点
          var wizard = myUnit.GetComponent<Wizard>();
          var knight = myUnit.GetComponent<Knight>();
          // Example: a wizard aiming at a defender at (4, 0, 2) gets a start point of (4, 15, 2),
          // and the shot is spawned one transform.forward step from there.
          if (wizard != null && !isMeleeAttack)
          {
            if (defender != null) {
                raycastStartPoint = SetupWizardProjectileStartPosition(defender.transform, defender.name);
            } else if(defenderObstacle != null) {
                raycastStartPoint = SetupWizardProjectileStartPosition(defenderObstacle.transform, defenderObstacle.name);
            }
          }
          else
          {
            raycastStartPoint = myUnit.transform.position;
          }
        }

        //设置发射peojectile
        GameObject projectile = null;
        if (isMeleeAttack) {
            projectile = Instantiate(MeleeProjectilePrefab, raycastStartPoint + transform.forward,
            Quaternion.identity) as GameObject;
        } else {
            projectile = Instantiate(ProjectilePrefab, raycastStartPoint + transform.forward,
            Quaternion.identity) as GameObject;
        }
        //  设置消失的物体位置
        Vector3 originPos = new Vector3(myUnit.transform.position.x, 1, myUnit.transform.position.z);
        //设置拖尾飞行效果
        if (myUnit.TrailEffectPrefab != null)
        {
          var trail = Instantiate(myUnit.TrailEffectPrefab, originPos + transform.forward,
              Quaternion.identity) as GameObject;
          if (defender != null) {
              trail.transform.DOMove(defender.transform.position + effectOffset, hitTime).SetEase(Ease.Linear);
          } else {
              trail.transform.DOMove(defenderObstacle.transform.position + effectOffset1, hitTime).SetEase(Ease.Linear);
          }
          Destroy(trail, hitTime);
        }

        //设置火球父物体
        projectile.transform.SetParent(myUnit.transform);
        //设置火球大小
        projectile.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        if (defender != null) {
            //设置子弹方向
            projectile.transform.LookAt(defender.transform.position);
        } else {
            //设置子弹方向
            projectile.transform.LookAt(defenderObstacle.transform.position + effectOffset1);
        }
        //设置子弹运动方式
        if (defender != null) {
            // Trail and projectile both reach the target after hitTime with linear easing; with an
            // obstacle target the attacker also turns to face the cell.
            projectile.transform.DOMove(defender.transform.position + effectOffset, hitTime).SetEase(Ease.Linear);
        } else {
            projectile.transform.DOMove(defenderObstacle.transform.position + effectOffset1, hitTime).SetEase(Ease.Linear);
            attacker.LookAt(defenderObstacle.transform);
        }

        //释放子弹
        MagicProjectileScript magic = projectile.GetComponent<MagicProjectileScript>();
        if (magic == null)
        {
          // Without a MagicProjectileScript this returns before the streak check below, so no
          // kill message shows.
          Destroy(projectile, hitTime + 0.5f);
          return;
        }
        // The script gets the attacker and defender here; Defender is null when an obstacle cell
        // is the target.
        magic.impactNormal = hit.normal;
        magic.Defender = defender;
        magic.Attacker = attacker;

        //销毁子弹
        if (projectile != null)
          Destroy(projectile, hitTime + 0.5f);
      }
      //受击反应
      else if (HitEffect != null)
      {
        // Without a projectile, the effect appears at the target for 5 seconds, and a unit
        // defender is also passed to TriggerHeroPushBack with the attacker.
        if(defender != null) {
            Destroy(Instantiate(HitEffect, defender.transform.position + effectOffset, defender.transform.rotation), 5);
            MyUnit.TriggerHeroPushBack(defender.GetComponent<MyUnit>(), attacker.GetComponent<MyUnit>());
        } else {
            Destroy(Instantiate(HitEffect, defenderObstacle.transform.position + effectOffset1, defenderObstacle.transform.rotation), 5);
        }
      }

      // Only a hero's hit schedules the streak message.
      if (myUnit!= null && myUnit.GetComponent<Hero>() != null) {
          Timing.RunCoroutine(ShowNumOfKilled());
      }
    }

    IEnumerator<float> ShowNumOfKilled() {
        // The 3-second wait lets deaths from this hit raise NumOfKilledByHit before it is read;
        // for example, two enemies dying gives Double Kill.
        yield return Timing.WaitForSeconds(3);
        int numOfKilled = Singleton<GuiController>.Instance.NumOfKilledByHit;
        string numOfKillText = string.Empty;
        switch(numOfKilled) {
            case(0):
                yield return float.NegativeInfinity;
                break;
            case(1): numOfKillText = "You have slain an enemy"; break;
            case(2): numOfKillText = "Double Kill"; break;
            case(3): numOfKillText = "Triple Kill"; break;
            case(4): numOfKillText = "Quadra Kill"; break;
            case(5): numOfKillText = "Penta Kill"; break;
            case(6): numOfKillText = "Unstoppable"; break;
        }
        // Counts above 6 match no case, so the text passed here is empty.
        Singleton<GuiController>.Instance.ShowFloatingText(numOfKillText, Constant.RED_FLOATING_TEXT_COLOR, myUnit);
    }

    /// <summary>
    /// targetName is not used; the start point is the given transform's position raised 15 units.
    /// </summary>
    Vector3 SetupWizardProjectileStartPosition(Transform raycastStartPoint,string targetName) {
        return raycastStartPoint.position+wziardProjectileOffset;
    }

    /// <summary>
    /// Works like the wizard version but raises the point by 3 units.
    /// </summary>
    Vector3 SetupKnightProjectileStartPosition(Transform raycastStartPoint, string targetName) {
          return raycastStartPoint.position + knightProjectileOffset;
    }
  }
}
