/*
 * Base for clickable buttons: stores the click handler, a click-sound name and hit-zone scale
 * factors that subclasses read in their own hit tests.
 */
using UnityEngine;

public class DNButtonBase : DNGuiObject
{

    protected float picWidth;
    protected float picHeight;

    protected System.Action callback;
    protected string clickSound = string.Empty;

	public float hitZoneScaleX = 1f;
	public float hitZoneScaleY = 1f;


	public void SetClickSound(string sound)
    {
        clickSound = sound;
    }

    public void IncreaceHitZone(float scale_x,float scale_y)
    {
        hitZoneScaleX=scale_x;
        hitZoneScaleY=scale_y;
    }

    public void IncreaceHitZone(float scale)
    {
        hitZoneScaleX=scale;
        hitZoneScaleY=scale;
    }


    public override void SetHandler(System.Action callback)
    {
        this.callback = callback;
    }

    /// <summary>
    /// Any position passes here while input is enabled; subclasses add their own bounds test.
    /// </summary>
    protected virtual bool HitTestSmart(Vector2 pos)
    {
        if (!inputEnabled)
        {
            return false;
        }

		return true;
	}
}
