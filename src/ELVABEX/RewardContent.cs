/*
 * Marks the container that RewardCanvas finds with GetComponentInChildren and uses as the parent
 * of the generated reward objects.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;


namespace ELVABEX
{
    public class RewardContent : MonoBehaviour
    {

    }
}
