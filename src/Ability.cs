/*
 * Shows an ability slot that hides its name and art until the ability is unlocked. Awake takes the
 * image's current sprite and the name text's current content as the unlocked sprite and the
 * translation key, then refreshes the display. UnlockAbility sets isUnlocked and refreshes again.
 * UpdateAbilityImage picks between abilitySprite and questionMarkSprite and then calls
 * DisplayDesc, which shows the translated name and description, or hides the name and shows the
 * "Unknown" translation while locked.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class Ability : MonoBehaviour
{
    public GameObject AbilityDescText;
    public GameObject AbilityNameText;

    public string abilityName;
    public string abilityDesc;
    public Sprite questionMarkSprite;
    public Sprite abilitySprite;
    public bool isUnlocked = false;
    public Image abilityImage;
    void Awake()
    {

        // The sprite set in the scene is used as the unlocked art when none is assigned, so
        // unlocking shows the image's original sprite.
        if (abilityImage != null
            && abilitySprite == null)
            abilitySprite = abilityImage.sprite;
        // The name text's authored content becomes the translation key. This must run before the
        // first DisplayDesc, because an unlocked DisplayDesc overwrites that text with the
        // translation.
        if (AbilityNameText != null)
            abilityName = AbilityNameText.GetComponent<Text>().text;
        UpdateAbilityImage();
        DisplayDesc();
    }

    public void UnlockAbility()
    {
        isUnlocked = true;
        UpdateAbilityImage();
        DisplayDesc();
    }
    private void UpdateAbilityImage()
    {
        if (abilityImage == null)
            return;
        if (isUnlocked)
            abilityImage.sprite = abilitySprite;
        else
            abilityImage.sprite = questionMarkSprite;
        DisplayDesc();
    }
    public void DisplayDesc()
    {
        if (AbilityNameText != null)
        {
            if (isUnlocked)
            {
                AbilityNameText.SetActive(true);
                AbilityNameText.GetComponent<Text>().text = LocalizationManager.GetTranslation(abilityName);
            }
            else
                AbilityNameText.SetActive(false);
        }
        if(AbilityDescText!=null)
        {
            if (isUnlocked)
                AbilityDescText.GetComponent<Text>().text = LocalizationManager.GetTranslation(abilityDesc);
            else
                AbilityDescText.GetComponent<Text>().text = LocalizationManager.GetTranslation("Unknown");
        }
        if (abilityImage == null)
            return;

        // Only alpha is changed, to fully opaque, so the icon shows in both states and keeps its
        // RGB tint.
        Color col = abilityImage.color;

        // change alpha values
        col.a = 1f;

        // assign the color back to the Image
        abilityImage.color = col;
    }
    public void Dehighlight()
    {

    }
}
