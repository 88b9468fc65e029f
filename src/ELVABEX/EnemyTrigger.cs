/*
 * Keeps a room's enemies hidden and frozen until a Player-tagged collider enters the trigger.
 * Start hides the listed units when HideUnit is set, freezes them, shows the block panel and
 * deactivates the spawners. The first player entry reveals the units and spawners, rotates the
 * doors with DOTween, hides the panel and starts an MEC coroutine. That coroutine waits 4.5
 * seconds, then lets the enemies move and gives the child renderers the transparent material. The
 * shoulder camera found under the player is switched on while the doors open and switched off when
 * the right door's tween completes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using DG.Tweening;
using MEC;
using Pixelplacement;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
namespace ELVABEX
{
    public class EnemyTrigger : MonoBehaviour
    {
        /// <summary>
        /// Set on the first player entry, and later entries return early, so the door opening, the
        /// effects and the coroutine run once.
        /// </summary>
        bool isDoorOpen;
        private GameObject player; //player object
        private Transform target; //object that this object will follow
        public bool doPlayDoorOpenMusic = true;
        public bool HideUnit = true;

        private SmoothFollow smoothFollow;
        public MyUnit[] Enemies;
        public EnemySpawn[] EnemySpawns;
        public GameObject LeftDoor;
        public float LeftDoorRotateLocalAngel;
        public GameObject RightDoor;
        public float RightDoorRotateLocalAngel;
        public GameObject RoomBlockPanel;
        public Material transparentMaterial;
        /// <summary>
        /// Seconds each door tween takes, and also the base of the delay in EnableEnemy.
        /// </summary>
        float doorOpenWaitTime = 3f;

        private bool isTriggered;
        private ShoulderCamera ShoulderCam;

        void Start()
        {
            // A null or empty Enemies array returns here, before the block panel is shown or the
            // spawners are hidden.
            if (Enemies == null)
                return;
            if (Enemies.Length == 0)
                return;
            foreach (var item in Enemies)
            {
                if (item == null)
                    continue;
                if (HideUnit)
                {
                    item.gameObject.SetActive(false);
                }
                // Units are frozen whether or not they are hidden, so HideUnit only controls
                // whether they can be seen.
                item.IsMovable = false;
            }
            if(RoomBlockPanel != null)
            {
                RoomBlockPanel.SetActive(true);
            }
            if (EnemySpawns == null)
                return;
            if (EnemySpawns.Length == 0)
                return;
            foreach (var _enemySpawn in EnemySpawns)
            {
                if (_enemySpawn == null)
                    continue;

                _enemySpawn.gameObject.SetActive(false);
            }

        }

        private void OnTriggerEnter(Collider other)
        {
            isTriggered = true;

            // These are assigned for any collider that enters, ahead of the tag check.
            player = other.gameObject;
            ShoulderCam = other.gameObject.GetComponentInChildren<ShoulderCamera>();

            if (other.gameObject.tag == "Player")
            {
                if (isDoorOpen)
                    return;
                isDoorOpen = true;
                OpenDoors();
                HideBlockPanel();
                Timing.RunCoroutine(EnableEnemy());
            }
        }

        IEnumerator<float> EnableEnemy()
        {
            // With the default door time this is 3 + 0.5 + 1 = 4.5 seconds, so enemies stay frozen
            // until both 3-second door tweens have ended.
            yield return Timing.WaitForSeconds(doorOpenWaitTime + 0.5f + 1f);
            if (Enemies == null)
                yield break;
            foreach (var item in Enemies)
            {
                if (item == null)
                    continue;
                item.IsMovable = true;
            }
            if(transparentMaterial != null)
            {

                // Iterating a Transform yields only its direct children, and each one must carry a
                // Renderer because the result is used without a check.
                foreach (var item in transform)
                {
                    ((Transform)item).gameObject.GetComponent<Renderer>().material = transparentMaterial;

                }
            }
        }

        private void OpenDoors()
        {
            if (ShoulderCam != null)
            {
                ShoulderCam.TurnOnShoulderCamera();
            }
            foreach (var item in Enemies)
            {
                if (item == null)
                    continue;

                item.gameObject.SetActive(true);

                GuiController.Instance.ShowSkeletonSpawnEffect(item.transform.position);

            }
            foreach (var _enemySpawn in EnemySpawns)
            {
                if (_enemySpawn == null)
                    continue;

                _enemySpawn.gameObject.SetActive(true);
            }

            if (LeftDoor != null)
            {
                // The left door turns over the same duration as the right, but only the right
                // door's tween carries the camera callback.
                LeftDoor.transform.DOLocalRotate(new Vector3(0, LeftDoorRotateLocalAngel, 0), doorOpenWaitTime);
            }
            if (RightDoor != null)
            {
                // Copied into a local so the callback turns off the camera that was active when
                // the doors began opening, even if ShoulderCam is reassigned during the 3 seconds.
                var openingCam = ShoulderCam;
                RightDoor.transform.DOLocalRotate(new Vector3(0, RightDoorRotateLocalAngel, 0), doorOpenWaitTime).OnComplete(() =>
                {
                    if (openingCam != null)
                        openingCam.TurnOffShoulderCamera();
                });
            }
            if (doPlayDoorOpenMusic)
            {
                SoundManager.Instance.PlayDoorOpenSound();
            }
            
        }
        private void HideBlockPanel()
        {
            if(RoomBlockPanel != null)
            {
                RoomBlockPanel.SetActive(false);
            }
        }
    }
}
