using UnityEngine;

/// <summary>
/// Like OutOfBoundsDestructor, but it does nothing until Activate is called (a frog starts falling
/// only when it is hit).
/// </summary>
public class OutOfBoundsDestructorNoBody : OutOfBoundsDestructor {

    bool active = false;

    public void Activate() {
        active = true;
    }

    protected override void Update() {
        if (active)
            base.Update();
    }
}
