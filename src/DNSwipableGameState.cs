/*
 * Records timestamped pointer samples during a drag so CalcSpeed can estimate swipe velocity; each
 * SlidePosition holds the state's liveTime and a position.
 */
using System.Collections.Generic;
using UnityEngine;
public class SlidePosition
{
    public float liveTime;
    public Vector2 pos;

    public SlidePosition(float liveTime, Vector2 pos)
    {
        this.liveTime=liveTime;
        this.pos=pos;
    }

}
public class DNSwipableGameState : DNGameState 
{
    List<SlidePosition> slidePositions = new List<SlidePosition>();

    public override bool OnMouseDown(Vector2 pos)
    {
        slidePositions.Clear();
        slidePositions.Add(new SlidePosition(liveTime,pos));
        return base.OnMouseDown(pos);
    }

	public override void OnMouseMove(Vector2 pos)
	{
		base.OnMouseMove(pos);
        slidePositions.Add(new SlidePosition(liveTime,pos));
        // Past 100 samples the list is emptied, and CalcSpeed works only from samples taken after
        // that.
        if(slidePositions.Count>100)
        {
            slidePositions.Clear();
        }
	}

    public override bool OnMouseUp(Vector2 pos)
    {
        slidePositions.Add(new SlidePosition(liveTime,pos));
        return base.OnMouseUp(pos);
    }

    public Vector2 CalcSpeed()
    {
        if(slidePositions.Count<2)
        {
            return Vector2.zero;
        }
        float dt =0.2f;
        int idx = slidePositions.Count-2;
        // Walks back to the first sample at least 0.2 s older than now, stopping at index 0.
        // Example: samples at 1.0, 1.05, 1.2 and 1.3 with liveTime 1.3 stop at 1.05, so the speed
        // is the displacement divided by 0.25 s.
        for(;idx>0;idx--)
        {
            if(liveTime-slidePositions[idx].liveTime>=dt)
            {
                break;
            }
        }

        float timeDelta = liveTime-slidePositions[idx].liveTime;
        return (slidePositions[slidePositions.Count-1].pos-slidePositions[idx].pos)/timeDelta;
    }

}
