// Stand-in for Surge (Pixelplacement) DisplayObject: a switchable piece of UI, hidden when it first wakes unless SetActive came first.
using UnityEngine;

namespace Pixelplacement
{
    public class DisplayObject : MonoBehaviour
    {
        bool m_activated;

        void Awake()
        {
            if (!m_activated)
            {
                m_activated = true;
                gameObject.SetActive(false);
            }
        }

        public void SetActive(bool value)
        {
            m_activated = true;
            gameObject.SetActive(value);
        }

        // Hides the sibling DisplayObjects (for a root object, the other active root ones) and shows this one.
        public void Solo()
        {
            if (transform.parent != null)
            {
                foreach (Transform item in transform.parent)
                {
                    DisplayObject other = item.GetComponent<DisplayObject>();
                    if (item != transform && other != null)
                        other.SetActive(false);
                }
            }
            else
            {
                foreach (DisplayObject other in FindObjectsOfType<DisplayObject>())
                {
                    if (other.transform.parent == null)
                        other.SetActive(false);
                }
            }
            SetActive(true);
        }
    }
}
