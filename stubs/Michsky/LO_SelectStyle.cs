// Stand-in for the Michsky Loading Screen Studio style selector (LO_SelectStyle): the chosen style only changes the look of the loading screen, which is not drawn here.
using UnityEngine;

public class LO_SelectStyle : MonoBehaviour
{
    public void SetStyle(string styleName)
    {
    }
}
