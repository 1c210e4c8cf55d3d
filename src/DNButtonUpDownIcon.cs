using UnityEngine;

/// <summary>
/// Button with an up and a down sprite and an icon over them.
/// </summary>
public class DNButtonUpDownIcon : DNButtonBase
{
    public SpriteRenderer stateUp;
    public SpriteRenderer stateDown;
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

    /// <summary>
    /// The click fires only when the press started on the button and is released on it.
    /// </summary>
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

            Select(false);
        }

        return false;
    }

    void Select(bool selected)
    {
        this.selected = selected;
        stateDown.enabled = selected;
        stateUp.enabled = !selected;
    }

    /// <summary>
    /// The same box test as DNButtonChallenge: stateUp's bounds times the hit-zone scales.
    /// </summary>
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

        float sizeX = stateUp.bounds.size.x*hitZoneScaleX*0.5f;
        float sizeY = stateUp.bounds.size.y*hitZoneScaleY*0.5f;

        if (pos.x > transform.position.x - sizeX && pos.x < transform.position.x + sizeX && pos.y > transform.position.y - sizeY && pos.y < transform.position.y + sizeY)
        {
            return true;
        }

        return false;
    }
}
