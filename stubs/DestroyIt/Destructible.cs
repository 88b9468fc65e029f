// Stands in for DestroyIt's Destructible: hit points, and the object destroyed when they reach 0.
using UnityEngine;

namespace DestroyIt
{
    public class Destructible : MonoBehaviour
    {
        public int totalHitPoints = 50;
        public int currentHitPoints = 50;
        private bool isDestroyed;

        public void ApplyDamage(int amount)
        {
            if (isDestroyed)
            {
                return;
            }
            currentHitPoints -= amount;
            if (currentHitPoints <= 0)
            {
                isDestroyed = true;
                Destroy(gameObject);
            }
        }
    }
}
