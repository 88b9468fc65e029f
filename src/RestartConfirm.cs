/*
 * Fills a confirmation message with the percentage of coins and reputation lost on restart, chosen
 * from the current game difficulty. Restart and Exit each call GameManager first and then
 * GuiController.
 */
using ELVABEX;
using Pixelplacement;
using TMPro;
using UnityEngine;

public class RestartConfirm : MonoBehaviour
{
    public GameObject confirmText;
    /// <summary>
    /// Percentage inserted into the message. It is recomputed on each Display call and is 20 before
    /// the first call.
    /// </summary>
    private int restartPercentage = 20;

    // Start is called before the first frame update
    void Start()
    {
        Display();
    }    

    public void Display()
    {
        // Leaves the message unchanged if the text object or its TMP_Text component is missing.
        if (confirmText != null)
        {
            TMP_Text _txtMessage = confirmText.GetComponent<TMP_Text>();
            if (_txtMessage != null)
            {                
                // Easy and any unlisted difficulty give 20, Normal gives 30, and Elite and Boss
                // give 50. On Normal, the text reads "You will lose 30% of coins and reputation.
                // Do you still want to proceed?".
                switch (GameManager.Instance._GameDifficulty)
                {
                    case GameDifficulty.Easy:
                        this.restartPercentage = 20;
                        break;
                    case GameDifficulty.Normal:
                        this.restartPercentage = 30;
                        break;
                    case GameDifficulty.Elite:
                        this.restartPercentage = 50;
                        break;
                    case GameDifficulty.Boss:
                        this.restartPercentage = 50;
                        break;
                    default:
                        this.restartPercentage = 20;
                        break;
                }
                _txtMessage.text = string.Format("You will lose {0}% of coins and reputation. Do you still want to proceed?", restartPercentage);
            }
        }
    }

    public void Restart()
    {
        
        GameManager.Instance.RestartLevel();
        Singleton<GuiController>.Instance.RestartLevel();
    }

    public void Exit()
    {
        
        GameManager.Instance.ExitLevel();
        Singleton<GuiController>.Instance.MoveToMainMenu();   
    }
}
