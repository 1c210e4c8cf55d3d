/*
 * An updatable that calls its callback each time the inherited liveTime exceeds the period, then
 * resets liveTime to zero. After count calls it kills itself, and a count of -1 repeats without
 * end.
 */
using UnityEngine;

// call specefied period of time
public class DNTimer : EmptyUpdatable
{
    System.Action callback;
    float time;
    int count;

    bool loop;
    public DNTimer(System.Action callback, float time, int count = 1)
    {
        this.callback=callback;
        this.time=time;
        this.count=count;

        if(this.count==-1)
        {
            loop=true;
        }
    }

    public override void UpdateLogic (float dt)
    {
        base.UpdateLogic(dt);

        if(liveTime>time)
        {
            if(!IsDead())
            {
                callback();
            }
            // Resetting to zero drops any overshoot, so the next period is measured from the tick
            // that fired.
            liveTime=0f;
            if(!loop)
            {
                --count;
                if(count<=0)
                {
                    KillObject();
                }
            }
        }
    }

    public void SetTickTime(float tm)
    {
        time = tm;
    }
     
}
