/*
 * A challenge-list button that shows its down sprite while pressed and its up sprite otherwise. A
 * release inside its scaled sprite bounds plays the click sound and calls the handler. The press
 * is cancelled once the pointer drifts more than 30 units sideways. SetCompleted greys both
 * sprites and shows a check mark, and SetLocked replaces the icon with a lock icon.
 */
using UnityEngine;

public class DNButtonChallenge : DNButtonBase 
{
    public SpriteRenderer stateUp;
    public SpriteRenderer stateDown;
    public GameObject icon;
    public GameObject lockIcon;
    public SpriteRenderer checkMark;
    
    protected bool selected;
    /// <summary>
    /// X of the press position; a sideways drift of more than 30 units from it deselects the
    /// button, so a horizontal drag does not count as a click.
    /// </summary>
    float mouseDownX;

    public void SetCompleted()
    {
        stateDown.color = new Color(0.8f,0.8f,0.8f,1f);
        stateUp.color = new Color(0.8f,0.8f,0.8f,1f);
        checkMark.enabled=true;
    }

    public void SetLocked()
    {
        lockIcon.SetActive(true);
        icon.SetActive(false);
    }

    public override void Init()
    {
        icon.transform.localPosition = new Vector3(icon.transform.localPosition.x,icon.transform.localPosition.y,-0.01f);
        Select(false);
    }

    public override bool OnMouseDown(Vector2 pos)
    {
        
        if (HitTestSmart(pos))
        {
            mouseDownX=pos.x;
            Select(true);
            return true;
        }

        return false;
    }

	public override bool OnMouseMove(Vector2 pos)
	{
        // Example: a press at x 100 followed by a move to x 135 gives 35 > 30, so the button
        // deselects and the later OnMouseUp fires nothing.
        if(Mathf.Abs(pos.x-mouseDownX)>30f)
        {
            Select(false);
        }
		return base.OnMouseMove(pos);
	}

    public override bool OnMouseUp(Vector2 pos)
    {
        // A click needs both the press (selected) and the release to land inside the hit zone.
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

        
        // A release outside the zone still restores the up sprite.
        if (selected)
        {
            Select(false);
        }

        return false;
    }

    
    private void Select(bool selected)
    {
        this.selected = selected;
        if (selected)
        {
            stateDown.enabled = true;
            stateUp.enabled = false;
        }
        else
        {
            stateDown.enabled = false;
            stateUp.enabled = true;
        }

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

        // Half-extents for a centred box test. bounds already includes world scale. Example: bounds
        // 200 wide with hit-zone scale 1.2 gives ±120.
        float sizeX = stateUp.bounds.size.x*hitZoneScaleX*0.5f;
        float sizeY = stateUp.bounds.size.y*hitZoneScaleY*0.5f;

        if (pos.x > transform.position.x - sizeX && pos.x < transform.position.x + sizeX && pos.y > transform.position.y - sizeY && pos.y < transform.position.y + sizeY)
        {
            return true;
        }

        return false;
    }
    
}
