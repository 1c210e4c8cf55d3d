using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {

    public Transform target;

    private void Start () {
        // Create a Sequence
        Sequence mySequence = DOTween.Sequence();
        mySequence
        .Append(target.DOMoveY(2, 1))
            .Join(target.DORotate(new Vector3(0, 135, 0), 1))
            .Append(target.DOScaleY(0.2f, 1))
            // Using an Insert we can have more accurate control over creation times
            .Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative())
            .SetLoops(4, LoopType.Yoyo);
    }
}
