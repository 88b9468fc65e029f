/*
 * Copies the name, description and sprite of a RewardItem's Reward into the assigned text and
 * image fields. Does nothing if the item or its Reward is null.
 */
using ELVABEX;
using Pixelplacement;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardDisplay : MonoBehaviour
{
    public TMP_Text RewardName;
    public TMP_Text RewardDesc;
    public Image RewardImage;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void DisplayReward(RewardItem rewardItem)
    {
        if (rewardItem == null)
        {
            return;
        }
        if (rewardItem.Reward == null)
        {
            return;
        }
        RewardName.text = rewardItem.Reward.Name;
        RewardDesc.text = rewardItem.Reward.Desc;
        RewardImage.sprite = rewardItem.Reward.RewardImage;

    }

}
