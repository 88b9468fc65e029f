/*
 * Waits for "FinishEquip", then makes every child ExplosionObstacle drop into place. Each obstacle
 * is raised 20 units and shrunk to zero. After 2 seconds they fall back one by one, each with a
 * wood-impact sound and a ground-slam effect. Five seconds later "FinishLevelBuild" is emitted if
 * doTriggerLevelBuild is set. Start and OnDestroy pair the subscription.
 */
using System.Collections.Generic;
using DG.Tweening;
using MEC;
using TigerForge;
using UnityEngine;

namespace ELVABEX
{
    public class LevelBuild : MonoBehaviour
    {
        public bool doTriggerLevelBuild = true;

        // Start is called before the first frame update
        void Start()
        {
            EventManager.StartListening("FinishEquip", StartBuild);
        }

        void OnDestroy()
        {
            // Unsubscribing stops the event from reaching a destroyed component.
            EventManager.StopListening("FinishEquip", StartBuild);
        }

        private void StartBuild()
        {
            // Input is reset and the next-turn button hidden before the build animation plays.
            InputManager.Instance.ResetForInput();
            GuiController.Instance.HideNextTurnButton();

            Timing.RunCoroutine((BuildObstacles()));
        }

        private IEnumerator<float> BuildObstacles()
        {
            // These checks only wait one frame; with zero obstacles both loops do nothing and the
            // event still fires after about 7 seconds.
            var objects = GetComponentsInChildren<ExplosionObstacle>();
            if (objects == null)
                yield return Timing.WaitForOneFrame;

            if (objects.Length == 0)
                yield return Timing.WaitForOneFrame;

            var posList = new List<Vector3>();
            var scaleList = new List<Vector3>();
            //Init
            for (var i = 0; i < objects.Length; i++)
            {
                // Target pose is recorded before displacement so each obstacle can tween back to
                // it.
                posList.Add(objects[i].gameObject.transform.position);
                scaleList.Add(objects[i].gameObject.transform.localScale);
                objects[i].gameObject.transform.position += new Vector3(0, 20, 0);
                objects[i].transform.localScale = new Vector3(0, 0, 0);
            }

            yield return Timing.WaitForSeconds(2.0f);

            //Start
            var waitTime = 0.2f;
            // Each obstacle costs 0.1 s delay plus 0.2 s move, so 5 obstacles take 1.5 s; scaling
            // runs 0.45 s and can finish after the next drop starts.
            for (var i = 0; i < objects.Length; i++)
            {
                yield return Timing.WaitForSeconds(0.1f);

                // An obstacle destroyed during the wait is skipped, and indexes stay aligned with
                // posList and scaleList.
                if (objects[i] == null)
                    continue;

                objects[i].gameObject.transform.DOMove(posList[i], waitTime);
                objects[i].gameObject.transform.DOScale(scaleList[i], waitTime + 0.25f);

                yield return Timing.WaitForSeconds(waitTime);
                // The impact fires when the move tween should end, 0.3 above the resting position.
                ObHitGround(posList[i] + new Vector3(0, 0.3f, 0));
            }

            yield return Timing.WaitForSeconds(5.0f);

            if (doTriggerLevelBuild)
                EventManager.EmitEvent("FinishLevelBuild");
        }

        private void ObHitGround(Vector3 pos)
        {
            SoundManager.Instance.PlayWoodImpact();
            GuiController.Instance.ShowGroundSlamEffect(pos);
        }
    }
}
