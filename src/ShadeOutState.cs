using UnityEngine;
using DG.Tweening;

/// <summary>
/// Covers the screen in opaque white and, once SetTransitionTime is called, fades it to clear and
/// pops itself.
/// </summary>
public class ShadeOutState : DNGameState {

    SpriteRenderer shadeSprite;

    public override void Init()
    {
        shadeSprite = Utils.CreateSprite("white");
        shadeSprite.transform.localScale = new Vector3(1000.0f / shadeSprite.bounds.size.x, Constants.SCREEN_HEIGHT / shadeSprite.bounds.size.y);
        shadeSprite.color = new Color(1, 1, 1, 1);
        Utils.InitZ(shadeSprite.transform);
    }

    /// <summary>
    /// Starts the fade; PushState&lt;T&gt; runs Init before the caller can pass the time.
    /// </summary>
    public void SetTransitionTime(float tm)
    {
        shadeSprite.DOFade(0.0f, tm).OnComplete(DNStateManager.GetInstance().PopState);
    }
}
