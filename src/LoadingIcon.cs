using UnityEngine;
using DG.Tweening;

public class LoadingIcon : MonoBehaviour
{
    float scaleTime = 0.25f;
    float defaultScale = 1;
    float toScale = 1.2f;
    int loopCount = -1;

    Sequence mySequence;
    // Start is called before the first frame update
    void Start()
    {
        mySequence=DOTween.Sequence();
        // Scales up, then back, over 0.25 s each, a 0.5 s pulse. A loop count of -1 repeats
        // forever.
        mySequence.Append(transform.DOScale(toScale, scaleTime)).Append(transform.DOScale(defaultScale, scaleTime)).SetLoops(loopCount);

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
