/*
 * Handles collisions for an arrow's body. When cutting is allowed, a rope hit records its owner as
 * saved and kills the rope. Contact with anything other than another arrow body may play a rebound
 * sound and always notifies the context.
 */
using UnityEngine;

public class ArrowBodyController : MonoBehaviour {

  public ArrowController context;

  void OnCollisionEnter2D(Collision2D collision) 
  {
    OnCollision(collision.collider.tag, collision.gameObject);
  }
  
  private void OnCollision(string tag, GameObject obj)
  {
    if (tag == "rope" && context.CanCutTheRope())
    {
        // The owner is passed to OnSaveSomebody before the saved count is read for KillRope.
        context.OnSaveSomebody(PlayState.GetInstance().FindRopeOwner(obj));
        PlayState.GetInstance().KillRope(obj, context.GetSavedCount());
    }
    else if ("arrow_body" != tag)
    {
        if (context.CanStickIn())
        {
            // Untagged and body contacts stick silently; other tags play the rebound sound.
            if (tag != "Untagged" && tag != "body")
            {
                DNSoundManager.GetInstance().PlaySound("rebound", 0.4f);
            }
        }

        context.OnAnyContact();
    }
  }
}
