/*
 * Whenever an arrow head enters the griffin's trigger, it plays a sound, replays its frame
 * animation from frame 1 and hops in place.
 */
using DG.Tweening;
using UnityEngine;

public class GriffinController : MonoBehaviour {

    private DNFrameAnimation frameAnimation;

    // Use this for initialization
    void Start () {
        frameAnimation = GetComponent<DNFrameAnimation>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "arrow_head") {
            DNSoundManager.GetInstance().PlaySound("griffin", 0.4f);
            frameAnimation.GotoAndPlay(1);
            // Finishing any running tween first keeps overlapping hits from stacking; the jump is
            // 18 units high, done once, over 0.4 seconds.
            transform.DOComplete();
            transform.DOLocalJump(transform.localPosition, 18f, 1, 0.4f);
        }
    }
}
