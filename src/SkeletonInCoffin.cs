/*
 * Hides the unit's health bar at start by scaling it to zero, when both the MyUnit and the bar
 * exist.
 */
using UnityEngine;

public class SkeletonInCoffin : MonoBehaviour
{
    private void Start()
    {
        MyUnit mu = GetComponent<MyUnit>();
        if (mu != null)
        {
            HealthBar hb = mu.GetComponentInChildren<HealthBar>();
            if (hb != null)
            {
                hb.gameObject.transform.localScale = new Vector3(0, 0, 0);
            }
        }
    }
}
