// Stands in for the Standard Assets PauseMenu (global namespace; not the game's ELVABEX.PauseMenu).
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public void MenuOff()
    {
    }
}
