/*
 * Reward slot whose ShowRewardImage shows the Reward's sprite. It plays the open-award sound only
 * on the first call and a button click sound on every call, then raises OnRewardClickd with this
 * item as sender.
 */
using ELVABEX;
using Pixelplacement;
using Pixelplacement.TweenSystem;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RewardItem : MonoBehaviour
{

    [HideInInspector]
    public ELVABEX.RewardType rewardType;

    public Reward Reward;

    public Image ImageAfterClick;

    public int ExpAmt;

    /// <summary>
    /// Set on the first call that has a Reward, so the open-award sound plays once per instance.
    /// </summary>
    private bool doOpenReward = false;

    public int PageIndex;
    
    public event EventHandler OnRewardClickd;

    public void ShowRewardImage()
    {
        
        if (Reward == null)
        {
            return;
        }        
        ImageAfterClick.sprite = Reward.RewardImage;
        if (!doOpenReward)
        {
            SoundManager.Instance.PlayOpenAwardSound();
            doOpenReward = true;   
        }
        SoundManager.Instance.PlayMenuButtonClickSound();
        if (OnRewardClickd != null)
            OnRewardClickd(this, null);
        
    }
}
