/*
 * Shows a buff count as on-screen text and hides itself at startup.
 */
using TMPro;
using UnityEngine;

public class BuffDisplay : MonoBehaviour
{
    public TMP_Text BuffNum;
    private void Start()
    {
        // Unity calls Start once before the first frame, so the object hides itself even if it was
        // left active in the scene.
        gameObject.SetActive(false);
    }
    public void UpdateBuffNum(int num)
    {
        BuffNum.text = num.ToString();
    }
}
