/*
 * Shows the player's coin and reputation totals in two text fields, reading both from the
 * elvabex.es3 save file. The Start coroutine waits for the InputManager instance, subscribes to
 * its change events and draws both values once. Each later event re-reads the saved value and
 * ignores the event data.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;


namespace ELVABEX
{
    public class CoinReputation : MonoBehaviour
    {
        public TMP_Text CoinNumTxt;
        public TMP_Text ReputationNumTxt;

        IEnumerator Start()
        {
            // Subscribing before InputManager exists would throw, so Start polls each frame until
            // the instance is set.
            yield return new WaitUntil(() => InputManager.Instance != null);
            InputManager.Instance.CoinGetChanged += Instance_CoinGetChanged;
            InputManager.Instance.ReputationGetChanged += Instance_ReputationGetChanged;
            DisplayCoin();
            DisplayReputation();
        }

        private void Instance_ReputationGetChanged(object sender, System.EventArgs e)
        {
            DisplayReputation();
        }

        private void Instance_CoinGetChanged(object sender, System.EventArgs e)
        {
            DisplayCoin();
        }

        public void DisplayCoin()
        {
            if (CoinNumTxt == null)
                return;
            // A missing Coins key shows 0; a missing Reputation key below shows 50.
            int current = ES3.Load<int>("Coins", "elvabex.es3", 0);
            CoinNumTxt.text = current.ToString();
            
        }
        public void DisplayReputation()
        {
            if (ReputationNumTxt == null)
                return;
            int current = ES3.Load<int>("Reputation", "elvabex.es3", 50);
            ReputationNumTxt.text = current.ToString();
        }
    }
}
