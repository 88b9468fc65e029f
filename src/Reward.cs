using UnityEngine;

/// <summary>
/// One reward or item definition: what the reward screen shows, and the inventory item that
/// choosing it puts into the bag.
/// </summary>
[CreateAssetMenu(fileName = "Reward", menuName = "Config/Reward")]
public class Reward : ScriptableObject
{
    public string Name;
    public string Desc;
    public Sprite RewardImage;
    public StackItem Item;
}
