using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A GUI object of a state: it gets the state's touches in the order it was added. The handlers
/// return true when they take the touch.
/// </summary>
public class DNGuiObject : DNGameObject
{
    protected bool inputEnabled = true;

    public virtual void SetHandler(System.Action callback)
    {
    }

    public virtual bool OnMouseDown(Vector2 pos)
    {
        return false;
    }

    public virtual bool OnMouseMove(Vector2 pos)
    {
        return false;
    }

    public virtual bool OnMouseUp(Vector2 pos)
    {
        return false;
    }

    /// <summary>
    /// Every SpriteRenderer and Text of the object and its children fades in from clear, and input
    /// is enabled again.
    /// </summary>
    public virtual void RunShowWithAlphaAnim(float delay = 0.0f)
    {
        inputEnabled = true;
        Fade(transform, 1f, delay, true);
    }

    /// <summary>
    /// Input is disabled at once; the fade out starts after the delay.
    /// </summary>
    public virtual void RunHideWithAlphaAnim(float delay = 0.0f)
    {
        inputEnabled = false;
        Fade(transform, 0f, delay, false);
    }

    void Fade(Transform trans, float alpha, float delay, bool from_clear)
    {
        SpriteRenderer sprite = trans.GetComponent<SpriteRenderer>();
        if (sprite)
        {
            sprite.DOKill();
            if (from_clear)
            {
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0f);
            }
            sprite.DOFade(alpha, 0.3f).SetDelay(delay);
        }

        Text text = trans.GetComponent<Text>();
        if (text)
        {
            text.DOKill();
            if (from_clear)
            {
                text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);
            }
            text.DOFade(alpha, 0.3f).SetDelay(delay);
        }

        foreach (Transform t in trans)
        {
            Fade(t, alpha, delay, from_clear);
        }
    }
}
