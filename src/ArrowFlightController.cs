/*
 * Handles collisions for an arrow in flight. A rope is cut only when the context allows it. Any
 * other contact except another arrow may play a rebound sound and always reports the contact to
 * the context.
 */
using UnityEngine;

public class ArrowFlightController : MonoBehaviour 
{
  public ArrowController context;

  void OnCollisionEnter2D(Collision2D collision) 
  {
    OnCollision(collision.collider.tag, collision.gameObject);
  }

  private void OnCollision(string tag, GameObject obj)
  {
    // A rope hit that cannot cut falls through to nothing, skipping OnAnyContact.
    if (tag == "rope")
    {
        if (context.CanCutTheRope())
        {
            context.OnCutTheRope();
            PlayState.GetInstance().KillRope(obj, context.GetSavedCount());
        }
    }
    else if ("arrow" != tag)
    {
        if (context.CanStickIn())
        {
            // Here only Untagged contacts stay silent.
            if (tag != "Untagged")
            {
                DNSoundManager.GetInstance().PlaySound("rebound", 0.4f);
            }
        }

        context.OnAnyContact();
    }
  }
}
