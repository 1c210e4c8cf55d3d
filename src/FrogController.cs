/*
 * Reacts the first time an arrow body enters this frog's trigger: it reports a scared-frog
 * challenge action, swaps to the falling sprite, lets the frog fall under physics and plays its
 * sound.
 */
using UnityEngine;

public class FrogController : MonoBehaviour
{
    private bool activated = false;

    public Sprite fallingSprite;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "arrow_body" && !activated) {
            PlayState.GetInstance().ReportChallengeAction(ChallengeAction.scareFrog, 0);
            GetComponent<SpriteRenderer>().sprite = fallingSprite;
            GetComponent<OutOfBoundsDestructorNoBody>().Activate();
            activated = true;
            // Only the depth changes; x and y stay where the frog was hit.
            transform.localPosition = new Vector3(
                transform.localPosition.x, transform.localPosition.y, -0.5f);
            // Making the body dynamic with a downward speed of 350 starts the fall, and removing
            // the collider stops any further triggers.
            GetComponent<Rigidbody2D>().isKinematic = false;
            GetComponent<Rigidbody2D>().velocity = new Vector3(0, -350f);
            Destroy(GetComponent<Collider2D>());
            DNSoundManager.GetInstance().PlaySound("frog", 1f);
        }
    }
}
