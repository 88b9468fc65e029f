/*
 * Heals units tagged Enemy by HitPointPlusAmt (20 by default) when they enter this trigger and
 * shows a green floating number; every entry adds again, with no cap here.
 */
using UnityEngine;
using Pixelplacement;

namespace ELVABEX
{
  public class BossHealthBuffTrigger : MonoBehaviour
  {

    public int HitPointPlusAmt = 20;
    private bool isDoorOpen;
    public Transform target;
    private SmoothFollow smoothFollow;
    bool isTriggered;
    ShoulderCamera ShoulderCam;

    // Use this for initialization
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
      isTriggered = true;
      ShoulderCam = other.gameObject.GetComponentInChildren<ShoulderCamera>();
      // Colliders with other tags only set isTriggered and the ShoulderCam lookup.
      if (other.gameObject.tag == "Enemy")
      {
        MyUnit thisOne = other.gameObject.GetComponent<MyUnit>();
        if (thisOne != null)
        {
          thisOne.CurrentHitPoints += HitPointPlusAmt;
          Singleton<GuiController>.Instance.ShowFloatingText(string.Format("+{0}", HitPointPlusAmt),
                  Color.green, thisOne);
        }
        isDoorOpen = true;
      }
    }
  }
}
