// Stands in for the Pixel Crushers Dialogue System's DialogueManager: barks (speech bubbles) show nothing.
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class DialogueManager
    {
        public static void BarkString(string barkText, Transform speaker, Transform listener = null)
        {
        }
    }
}
