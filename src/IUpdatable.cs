/*
 * Contract for objects that are initialised, updated each step with a time step, and killed.
 */
using UnityEngine;

public interface IUpdatable
{
    void Init();
    void UpdateLogic(float dt);
    void ForceUpdate(float dt);
    void LateUpdateLogic(float dt);
    void KillObject();
    bool IsDead();
    void OnDead();
}
