/*
 * Drives one hanging character. Its health drains over time through UpdateLogic and drops on arrow
 * hits, and reaching zero kills it, while cutting a segment of its rope saves it. The face sprite,
 * health bar and tutorial hint follow that state. Saving strips the rope's colliders and hides the
 * bar and hint, and the segments before the cut fade out. Once a saved character leaves the
 * camera's area, Hide destroys its body parts. SetRope and SetCamera must be called before rope
 * hits or the saved-state culling run, since both fields start null.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HangmanController : DNGameObject {

    public bool inclineLeft = false;

    private float health = 1f;
    private bool alive = true;

    public BubbleHint bubbleHint;
    private bool immortal;

    public HealthBarController healthBar;
    private Vector3 healthBarOffset = new Vector3(50, 40);
    private Vector3 bubbleHintOffset = new Vector3(-210, 90, -0.3f);

    private bool saved;
    private List<GameObject> rope;

    private List<GameObject> ropeBottom = new List<GameObject>();

    public Rigidbody2D headBody;
	public SpriteRenderer face;
	public Sprite faceDamaged;
	public Sprite faceNormal;
	public Sprite faceDead;
	public Sprite faceHappy;

    public SpriteRenderer torso;
    public SpriteRenderer leftUpperHand;
    public SpriteRenderer rightUpperHand;

    public List<GameObject> allBodyPaths;

    /// <summary>
    /// Seconds left of the pained face; a negative value means none.
    /// </summary>
    private float painTime = -1f;

    [Range(4f, 20f)]
    public int ropeSegments = 10;

    Camera cullingCamera;

    private float dieSpeed = 0f;

    bool hidden = false;

    /// <summary>
    /// One is picked at random for each non-lethal hit.
    /// </summary>
    List<string> crySounds = new List<string>(new string[]{ "cry_1", "cry_2", "cry_3", "cry_4", "cry_5", "cry_6", "cry_7" });

    // Use this for initialization
	void Start () {
        // The drain rate is per unit of dt, varied by ±3% per character and divided by the health
        // upgrade's coefficient. Without the upgrade, full health lasts about 1 / 0.06 ≈ 16.7 units.
        dieSpeed = 0.06f * UnityEngine.Random.Range(0.97f, 1.03f) / GameData.GetInstance().GetHealthCoeff();
	}

    public void SetZeroDieSpeed()
    {
        dieSpeed = 0f;
    }

    public override void UpdateLogic(float dt)
    {
        base.UpdateLogic(dt);

        UpdateFace(dt);

        // The drain stops once the character is saved or dead.
        if (!saved && alive)
            DoDamage(dt * dieSpeed);
    }

    // Update is called once per frame
    void Update () {
		if (healthBar != null) {
            healthBar.transform.localPosition = headBody.transform.localPosition + healthBarOffset;
        }

        if (bubbleHint != null && headBody != null) {
            bubbleHint.transform.localPosition = headBody.transform.localPosition + bubbleHintOffset;
        }

        // A saved character is removed when its head is more than 600 units sideways, or more than
        // half the screen height plus 100 vertically, from the camera. The hidden flag makes Hide
        // run only once.
        if (saved && !hidden) {
            if (Mathf.Abs(headBody.transform.position.x - cullingCamera.transform.localPosition.x) > 600f ||
                Mathf.Abs(headBody.transform.position.y - cullingCamera.transform.localPosition.y) > Constants.SCREEN_HEIGHT / 2f + 100f) {
                Hide();
            }
        }
	}

    public void Hide()
    {
        hidden = true;
        foreach (GameObject part in allBodyPaths)
            Destroy(part);
        
        foreach (GameObject ropeSeg in ropeBottom)
            Destroy(ropeSeg);

        ropeBottom.Clear();
    }

    void DoDamage(float damage) {
        // Immortal and saved characters take no damage.
        if (immortal)
            return;
        if (saved)
            return;

        health -= damage;
        // Health is clamped at zero. OnLifeIsOver checks alive itself, so repeated lethal damage
        // triggers death only once.
        if (health <= 0) {
            health = 0f;
            OnLifeIsOver();
        }
        if (healthBar != null)
            healthBar.SetProgress(health);
    }

    //rope processing

    public void SetRope(List<GameObject> rope)
    {
        this.rope = rope;
    }

    public bool IsItYourRopeSegment(GameObject rope_segment)
    {
        // Compares references against the list given to SetRope.
        return rope.FindIndex(x => x == rope_segment) != -1;
    }

    public bool TryToDestroyRopeSegment(GameObject rope_segment) {
        if (saved)
            return false;

        int indexOfSegment = rope.FindIndex(x => x == rope_segment);
        if (indexOfSegment != -1) {
            // Save runs first so every segment loses its collider, which makes this the only cut
            // that counts.
            Save();
            Destroy(rope[indexOfSegment]);
            // Segments before the hit one go into ropeBottom; each fades over 0.3 seconds and is
            // then destroyed.
            for (int i = indexOfSegment - 1; i >= 0; --i)
            {
                ropeBottom.Add(rope[i]);
            }

            // All segments after the hit one share a single random mass between 0.05 and 0.2.
            float hangmanMass = UnityEngine.Random.Range(0.05f, 0.2f);
            for (int i = indexOfSegment + 1; i < rope.Count; ++i) {
                rope[i].GetComponent<Rigidbody2D>().mass = hangmanMass;
            }

            foreach (var seg in ropeBottom) {
                seg.GetComponent<SpriteRenderer>().DOFade(0, 0.3f).OnComplete(
                    () =>
                    {
                        Destroy(seg);
                    });
            }

            return true;
        }
        return false;
    }

    public void Rock()
    {
        // One speed of 80 to 120 units with a random sign is given to every body part, so the body
        // swings as a whole.
        Vector2 rockVelocity = new Vector2(UnityEngine.Random.Range(80f, 120f), 0) * 
                                                                                (UnityEngine.Random.value < 0.5f ? -1f : 1f);

        foreach (GameObject bodyPart in allBodyPaths)
        {
            bodyPart.GetComponent<Rigidbody2D>().velocity = rockVelocity;
        }
    }

    public void Save() {
        foreach (GameObject ropeSeg in rope) {
            Destroy(ropeSeg.GetComponent<Collider2D>());
        }
        saved = true;
        if (healthBar != null) {
            healthBar.Hide();
            healthBar = null;
        }
        if (bubbleHint != null)
        {
            bubbleHint.Hide();
            bubbleHint = null;
        }
    }

    public bool IsSaved()
    {
        return saved;
    }

    private void OnLifeIsOver() {
        if (alive) {
            alive = false;
            // Setting painTime to -1 makes UpdateFace show the dead face at once instead of
            // finishing a pain period.
            painTime = -1f;
            if (healthBar != null) {
                healthBar.Hide();
                healthBar = null;
            }

            DNSoundManager.GetInstance().PlaySoundOnce("die", 1f);
            // The soul spawns at the head's local position offset by this object's own local
            // position.
            PlayState.GetInstance().SpawnSoul(headBody.transform.localPosition + transform.localPosition);
        }
    }

    public void OnArrowDamage(bool poisoned)
    {
        // Damage per hit is 0.15 in the tutorial, 1 (a full bar) for a poisoned arrow, and
        // otherwise 0.4 times the armor coefficient. At armor level 2 that is 0.4 * 0.88 = 0.352,
        // so a full bar survives two such hits but not a third.
        bool isTutorial = PlayState.GetInstance().IsTutorial();
        if (isTutorial)
            DoDamage(0.15f);
        else if (poisoned)
            DoDamage(1f);
        else
            DoDamage(0.4f * GameData.GetInstance().GetArmorCoeff());

        if (alive) {
            // Half a second of pained face and a random cry happen only when the hit was not
            // lethal.
            painTime = 0.5f;
            DNSoundManager.GetInstance().PlaySound(Utils.AnyOf(crySounds), 1f);
            if (!saved) {
                PlayState.GetInstance().ReportChallengeAction(ChallengeAction.injureHangman, 0);
            }

            // Save clears bubbleHint once the rope is cut.
            if (isTutorial && bubbleHint != null) {
                ShowBubbleHint();
            }
        }
    }

    void ShowBubbleHint() {
        bubbleHint.gameObject.SetActive(true);
        bubbleHint.Show();
    }

    public void SetCamera(Camera culling_camera)
    {
        cullingCamera = culling_camera;
    }


    private void UpdateFace(float dt)
    {
        if (hidden)
            return;
        if (face == null)
            return;
        // The face shows pain while painTime is still nonnegative. Otherwise it shows dead, happy
        // when saved, or normal.
        painTime -= dt;

        if (painTime < 0.0f) {
            if (alive) {
                if (saved) {
                    face.sprite = faceHappy;
                }
                else {
                    face.sprite = faceNormal;
                }
            }
            else {
                face.sprite = faceDead;
            }
        }
        else {
            face.sprite = faceDamaged;
        }
    }

    public void HideHealthBar()
    {
        if (healthBar)
            healthBar.HideTemporary();
    }

    public void ShowHealthBar()
    {
        if (healthBar)
            healthBar.Show();
    }

    public void ApplySkin()
    {
        int currentSkin = GameData.GetInstance().GetCurrentSkinID();

        // Sprites load from Resources under skins/skin_N/ with the skin id in each asset name; a
        // missing asset leaves that sprite empty.
        string resourcesPath = "skins/skin_" + currentSkin + "/";
        torso.sprite = Resources.Load<Sprite>(resourcesPath + "body_skin_" + currentSkin);
        leftUpperHand.sprite = Resources.Load<Sprite>(resourcesPath + "hand_left_up_skin_" + currentSkin);
        rightUpperHand.sprite = Resources.Load<Sprite>(resourcesPath + "hand_right_up_skin_" + currentSkin);
    }


    public bool IsAlive()
    {
        return alive;
    }

    public void Immortal()
    {
        immortal = true;
        // Requires healthBar to be set, because it is used here without a check.
        healthBar.gameObject.SetActive(false);
    }

    public void FastDie()
    {
        // Only lowers health to 0.7; death still comes through the usual drain and hits.
        health = 0.7f;
    }
}
