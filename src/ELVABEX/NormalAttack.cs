/*
 * Greys out an attack button image while an attack is being prepared and restores it when the
 * attack is cancelled. Both changes are driven by named events it subscribes to through the
 * TigerForge event manager in Start.
 */
using TigerForge;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ELVABEX
{
    public class NormalAttack : MonoBehaviour
    {
        public Image AttackImgObj;
        // Start is called before the first frame update
        void Start()
        {
            EventManager.StartListening("PrepareAttack", new UnityAction(ApplyAttackMode));
            EventManager.StartListening("CancelAttack", new UnityAction(CancelAttackMode));
        }

        public void ApplyAttackMode()
        {
            if (AttackImgObj != null)
            {
                AttackImgObj.color = new Color(0.5f, 0.5f, 0.5f);
            }
        }

        public void CancelAttackMode()
        {
            if (AttackImgObj != null)
            {
                // White leaves the sprite untinted, which undoes the dimming.
                AttackImgObj.color = new Color(1, 1, 1);
            }
        }
    }
}
