/*
 * Slides the object in to its start position and later out past it with DOTween, keeping it
 * inactive until the entry tween starts.
 */
using UnityEngine;
using DG.Tweening;

public class SubmarineController : MonoBehaviour {

    Vector3 origPos;

    void Start() {
        origPos = transform.localPosition;
        RunAnimation(4f);
        gameObject.SetActive(false);
    }

    public void RunAnimation(float delay) {
        float side = transform.lossyScale.x > 0 ? 1 : -1;
        transform.localPosition = origPos + new Vector3(700 * side, -100);
        transform.DOLocalMove(origPos, 3).SetDelay(delay).OnStart(OnStart);
        // Exit starts at delay + 4: the 3 s entry plus a 1 s hold.
        transform.DOLocalMove(origPos + new Vector3(-700 * side, -100), 3).SetDelay(4 + delay);
    }

    void OnStart() {
        if (this) {
            gameObject.SetActive(true);
        }
    }
}
