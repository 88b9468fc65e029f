/*
 * Shows chests collected out of the total. LateUpdate waits until GoldCoinsChest children exist,
 * subscribes once to each one's OnChestCollected and writes the total. Every collection after that
 * raises the count and bursts 200 particles on the UI effect.
 */
using UnityEngine;
using TMPro;
using ELVABEX;

namespace ELVABEX
{
  public class ChestCollectionInfo : MonoBehaviour
  {
    public GameObject ChestCollectionParent;
    public GameObject ChestCollectedNumText;
    public GameObject ChestTotalNumText;
    public GameObject ChestCollectUIEffect;
    private int totalChestNum;
    Animation anim;
    private int currentCollectNum;
    private ParticleSystem ps;
    private bool isChestReady;
    // Use this for initialization
    void Start()
    {

    }

    void LateUpdate()
    {
      // isChestReady and the subscriptions are set only in the ChestTotalNumText branch; without
      // that text, this method runs every frame and keeps writing 0.
      if (isChestReady)
      {
        return;
      }
      if (ChestCollectionParent == null)
      {
        return;
      }
      if (ChestTotalNumText != null)
      {
        var chests = ChestCollectionParent.GetComponentsInChildren<GoldCoinsChest>();
        if (chests == null) { return; }
        if (chests.Length == 0) { return; }
        isChestReady = true;
        foreach (var chest in chests)
        {
          chest.OnChestCollected += C_OnChestCollected;
        }
        // The total is fixed at the number of chests found in the first frame that finds any.
        totalChestNum = chests.Length;
        ChestTotalNumText.GetComponent<TMP_Text>().text = totalChestNum.ToString();
      }
      if (ChestCollectedNumText != null)
      {
        ChestCollectedNumText.GetComponent<TMP_Text>().text = "0";
      }
      anim = GetComponent<Animation>();
    }

    private void C_OnChestCollected(object sender, System.EventArgs e)
    {
      currentCollectNum++;
      ChestCollectedNumText.GetComponent<TMP_Text>().text = currentCollectNum.ToString();

      if (ChestCollectUIEffect != null)
      {
        ps = ChestCollectUIEffect.GetComponent<ParticleSystem>();
        if (ps != null)
        {
          var main = ps.main;
          ps.Emit(200);
        }
      }
    }
  }
}
