/*
 * A hanging poison fly comb that falls when a player touches it. A Player trigger hands its
 * rigidbody to physics, grows the fly swarm to poisonFlyScale over one second and plays the fall
 * animation. Two seconds later it pins the rigidbody and disables its box colliders so it stops
 * reacting.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace ELVABEX
{
    public class PoisonFlyComb : MonoBehaviour
    {
        public int HitDamage = 10;

        public Vector3 poisonFlyScale = new(0.6f, 0.6f, 0.6f);
        public GameObject HitEffectPrefab;

        private MyUnit hitUnit;

        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        private void OnTriggerExit(Collider other)
        {
            this.hitUnit = null;
        }

        private void OnTriggerEnter(Collider other)
        {
            Debug.Log($"{other.gameObject.name} hits poison fly comb in trigger");

            if (other.gameObject.tag == "Player")
            {
                // Needs a Rigidbody on this object; turning off kinematic lets physics move it.
                this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                var combObj = this.gameObject.GetComponentInChildren<PoisonFlies>();
                if (combObj != null)
                {
                    combObj.transform.DOScale(this.poisonFlyScale, 1f);
                }

                var combFallen = this.gameObject.GetComponentInChildren<Animation>();
                if (combFallen != null)
                {
                    combFallen.Play();
                }

                StartCoroutine(this.EnableKinematic());
            }
        }

        IEnumerator EnableKinematic()
        {

            yield return new WaitForSeconds(2f);

            // Pinning the body and turning off every box collider leaves the fallen comb in place
            // and stops further trigger events from those colliders.
            var gameObjectRigidbody = this.gameObject.GetComponent<Rigidbody>();
            gameObjectRigidbody.isKinematic = true;
            gameObjectRigidbody.useGravity = false;

            var boxColliders = this.gameObject.GetComponents<BoxCollider>();
            foreach (var bc in boxColliders)
            {
                bc.enabled = false;
            }
        }
    }
}
