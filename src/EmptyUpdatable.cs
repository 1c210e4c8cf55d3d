using UnityEngine;

/// <summary>
/// Plain updatable with no scene object, driven by a state's lists.
/// </summary>
public class EmptyUpdatable : IUpdatable
{
    protected float liveTime;
    bool dead;

    public virtual void Init()
    {
    }

    public virtual void UpdateLogic(float dt)
    {
        liveTime += dt;
    }

    public virtual void ForceUpdate(float dt)
    {
    }

    public virtual void LateUpdateLogic(float dt)
    {
    }

    public void KillObject()
    {
        dead = true;
    }

    public bool IsDead()
    {
        return dead;
    }

    public virtual void OnDead()
    {
    }
}
