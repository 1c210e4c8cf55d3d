/*
 * An icon button with a fixed square hit zone of ±100 units around its position. A press inside
 * marks it selected, and a release inside then plays the click sound and calls the handler.
 * Showing and hiding fade the icon's alpha over 0.3 seconds with DOTween.
 */
using UnityEngine;
using DG.Tweening;

public class DNButtonIcon : DNButtonBase 
{
    public SpriteRenderer icon;

    protected bool selected;

    public override void Init()
    {
        Select(false);
    }

    public override bool OnMouseDown(Vector2 pos)
    {
        
        if (HitTestSmart(pos))
        {
            Select(true);
            return true;
        }

        return false;
    }

    public override bool OnMouseUp(Vector2 pos)
    {
        if (selected)
        {
            if (HitTestSmart(pos))
            {
                if (callback != null)  
                {
                    DNSoundManager.GetInstance().PlaySound("click");
                    callback();
                }

                Select(false);
                return true;
            }
        }

        
        if (selected)
        {
            Select(false);
        }

        return false;
    }

    
    /// <summary>
    /// Only records the pressed flag; nothing visual changes on press.
    /// </summary>
    private void Select(bool selected)
    {
        this.selected = selected;

    }

    protected override bool HitTestSmart(Vector2 pos)
    {

        if (!inputEnabled)
        {
            return false;
        }

        if (!isActiveAndEnabled)
        {
            return false;
        }

       // These are half-extents, so the zone is 200 by 200 units; hitZoneScaleX and hitZoneScaleY
       // are not applied here.
       float sizeX = 100f;
       float sizeY = 100f;


        if (pos.x > transform.position.x - sizeX && pos.x < transform.position.x + sizeX && pos.y > transform.position.y - sizeY && pos.y < transform.position.y + sizeY)
        {
            return true;
        }

        

        return false;
    }

    public override void RunShowWithAlphaAnim(float delay = 0.0f)
    {
        // Alpha is set to 0 before each fade so the fade-in starts from fully transparent.
        icon.color = new Color(1f,1f,1f,0f);

        icon.DOFade(1f,0.3f).SetDelay(delay);
    }

    public override void RunHideWithAlphaAnim(float delay = 0.0f)
    {
        // Stops any running fade first, then fades out 0.1 seconds after the given delay.
        icon.DOKill();
        icon.DOFade(0f,0.3f).SetDelay(delay+0.1f);
    }
    
}
