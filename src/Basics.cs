using UnityEngine;
using DG.Tweening;

/// <summary>
/// Both cubes move by an offset from where they start, then yoyo back and forth between the two
/// points forever.
/// </summary>
public class Basics : MonoBehaviour {

    public Transform cubeA;
    public Transform cubeB;

    private void Start () {
        // Set DOTween's settings
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // Tween a Transform's position
        cubeA
            .DOMove(new Vector3(-2, 2, 0), 1)
            .SetRelative()
            .SetLoops(-1, LoopType.Yoyo);

        // Tween a Vector3 using To()
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
            .SetRelative()
            .SetLoops(-1, LoopType.Yoyo);
    }
}
