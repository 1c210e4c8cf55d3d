using UnityEngine;
using DG.Tweening;

/// <summary>
/// Rules hint over the first game, with a hand that shows the drag. The first press closes it and is
/// passed on to PlayState, so aiming starts at once.
/// </summary>
public class TutorialAnimationState : DNGameState {

    public SpriteRenderer hand;

    public override void Init()
    {
        base.Init();
        // Pulling back to the lower left aims up and to the right, where the hangmen are.
        hand.transform.DOLocalMove(hand.transform.localPosition + new Vector3(-250, -150), 1.2f).SetEase(Ease.OutQuart).SetLoops(-1, LoopType.Yoyo);
    }

    public override bool OnMouseDown(Vector2 pos)
    {
        DNStateManager.GetInstance().PopState();
        return PlayState.GetInstance().OnMouseDown(pos);
    }
}
