/*
 * Tracks a persistent used flag for this node in elvabex.es3, keyed by the GameObject's name.
 * MarkUsed writes the key, IsUsed checks whether the key exists, and SetAsNotUsed deletes it. Any
 * nodes that share a name therefore share one flag.
 */
using Pixelplacement;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace ELVABEX
{
    [System.Serializable]
    public class RewardNode : MonoBehaviour
    {

        public bool IsUsed()
        {
            if (ES3.KeyExists(gameObject.name, "elvabex.es3"))
            {
                return true;
            }

            return false;
        }

        public void SetAsNotUsed()
        {
            if (ES3.KeyExists(gameObject.name, "elvabex.es3"))
            {
                ES3.DeleteKey(gameObject.name, "elvabex.es3");
            }
        }

        public void MarkUsed()
        {
            ES3.Save<string>(gameObject.name, "Used" , "elvabex.es3");
        }

    }
}
