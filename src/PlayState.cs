/*
 * Runs the arrow-shooting play screen. Each level prefab is cloned, its tagged markers are turned
 * into live objects (hangmen hung on hinge-jointed ropes, coins, the bow, scenery), and all of
 * them are placed around a camera offset that moves on with every level. Drag gestures aim the bow
 * and release arrows. Rope cuts reported through KillRope add score and count down the hangmen
 * left to save, and reaching zero scrolls the camera to the next level; old objects are destroyed
 * once the scroll ends. Challenge mode sends game events to a ChallengeBase and can add arrow or
 * time limits, and a single lose/win timer makes sure only one lose, complete or fail outcome runs
 * at a time.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayState : DNGameState
{
	public DNButtonIcon buttonPause;

	public Sprite challengeIconBirds;
	public Sprite challengeIconScore;
	public Sprite challengeIconLevels;
	public Sprite challengeIconBottles;
	public Sprite challengeIconStars;
	public Sprite challengeIconDoubleSaves;
	public Sprite challengeIconTrippleSaves;
	public Sprite challengeIconQuatroSaves;
	public Sprite challengeIconDucks;
	public Sprite challengeIconFrogs;

	public IAim aimArrow;

	/// <summary>
	/// Arrows left in a limited-arrow challenge. A shot decrements it even when no limit is set, so
	/// the game only reads it while hasArrowsLimit is true (CheckOutOfArrows, OnMouseDown).
	/// </summary>
	int arrowsLimit;
	bool hasArrowsLimit;
	public Text arrowsLimitText;
	public SpriteRenderer arrowsLimitIcon;

	/// <summary>
	/// Seconds left. It is decremented in UpdateLogic except during level transitions, clamped at
	/// 0, and shown through GetTimeString.
	/// </summary>
	float timeLimit;
	bool hasTimeLimit;
	public Text timeLimitText;
	public SpriteRenderer timeLimitIcon;

	/// <summary>
	/// Challenge flags set through ImmortalHangmans and FastDie. They apply to hangmen already on
	/// the level and to every hangman CreateHangman builds later, and ResetChallengesData clears
	/// them.
	/// </summary>
	bool immortalHangmans = false;
	bool fastDie = false;

	int score = 0;
	public Text scoreText;

	public Text challengeStatus;
	public SpriteRenderer challengeIcon;

	bool poisonedArrows = false;

	/// <summary>
	/// NORMAL is free play. WAIT_LOSE_OR_WIN holds while an outcome timer runs and blocks challenge
	/// reports and score changes. WAIT_FOR_TRANSITION and TRANSITION cover the camera scroll
	/// between levels and pause the time limit.
	/// </summary>
	enum GamePlayState
	{
		NORMAL,
		WAIT_LOSE_OR_WIN,
		WAIT_FOR_TRANSITION,
		TRANSITION
	}
	enum InputState
	{
		WAIT_INPUT,
		TAKE_AIM,
		CANT_INPUT
	}
	
	/// <summary>
	/// Set in Init, so GetInstance returns null until Init has run.
	/// </summary>
	static PlayState g_instance;
	InputState inputState = InputState.WAIT_INPUT;
	GamePlayState gameplayState = GamePlayState.NORMAL;

	Transform layerHangmans;
	Transform layerClouds;
	
	// game objects
	List<HangmanController> hangmans = new List<HangmanController>();
	List<ArrowController> arrows = new List<ArrowController>();

	/// <summary>
	/// Counts down as ropes are cut. KillRope subtracts one per owning hangman found, and CheckWin
	/// moves on to the next level when it reaches 0.
	/// </summary>
	int hangmansToSaveLeft;
	bool gameplayMode = false;

	/// <summary>
	/// When true, the level is mirrored about cameraOffset.x. ParseLevel rolls it with 50% odds,
	/// but only once score is non-zero, so the first level is never mirrored.
	/// </summary>
	bool mirroredLevel = false;

	bool isWaterLevel = true;

	/// <summary>
	/// The one pending outcome timer. Lose, CompleteChallenge and FailChallenge act only when it is
	/// null or dead, so the first outcome wins.
	/// </summary>
	DNTimer loseOrWinTimer = null;

	Tutorial tutorial = null;

	BowController bow;
	public CoinsPanel coinsPanel;

	ChallengeBase challenge = null;
	
	/// <summary>
	/// Plain Unity objects built for the level being played. PrepareOldObjectsForDestruction moves
	/// them to objectsOnOldScene, and ClearOldObjects destroys them after the camera scroll.
	/// </summary>
	List<GameObject> objectsOnCurrentScene = new List<GameObject>();
	List<GameObject> objectsOnOldScene = new List<GameObject>();

	List<DNGameObject> gameObjectsOnOldScene = new List<DNGameObject>();
	List<DNGameObject> gameObjectsOnCurrentScene = new List<DNGameObject>();

	/// <summary>
	/// Shot cooldown. It starts at -1, a shot sets it to 0.25, UpdateLogic decrements it each
	/// frame, and aiming can start only while it is below 0.
	/// </summary>
	float timeBeforeCanShoot = -1;
	float shootingPower;
	Vector3 startDragPoint = Vector3.zero;
	/// <summary>
	/// World offset of the current level. Every spawned object is placed relative to it, and
	/// LoadNextLevel adds the scroll step to it, so it grows by one offset per level.
	/// </summary>
	Vector3 cameraOffset = Vector3.zero;

	Camera objectsCamera;
	WaterController water;

	/// <summary>
	/// Levels started in this run. RunGame sets it to 0 and ScrollToNextLevel increments it. It
	/// indexes the coin rainbow table and drives level selection.
	/// </summary>
	int round = 0;

	/// <summary>
	/// Makes the next InitBow finish the bow tween at once instead of animating it over 1 s.
	/// </summary>
	bool needCompleteBowTween = false;

	List<string> cutRopeSounds = new List<string> { "cut_rope_1", "cut_rope_2", "cut_rope_3" };

	/// <summary>
	/// Becomes true once the challenge status text changes from a non-empty value, i.e. after real
	/// progress. Resurrection is offered in challenges only when it is true.
	/// </summary>
	bool wasChallengeProgress = false;

	enum ScoreAnimationPhase
	{
		NO_ANIM,
		PHASE_1,
		PHASE_2
	}
	/// <summary>
	/// Drives the two-step squash animation of the score label in AddScore.
	/// </summary>
	ScoreAnimationPhase scoreAnimationPhase = ScoreAnimationPhase.NO_ANIM;

	bool needNewScoreAnim = false;

	/// <summary>
	/// Round at which the player last resurrected, or -1 if never. It limits how often resurrection
	/// is offered and suppresses ReportWin for the round that follows a resurrection.
	/// </summary>
	int resurrectRound = -1;

	Transform mainMenuTransform;

	public static PlayState GetInstance()
	{
		return g_instance;
	}

	float lastWaterSplashTime = -100f;

	int starsCollectedOnThisLevel = 0;

	bool challengeForAds = false;

	/// <summary>
	/// Static, so it outlives the state object. SetChallengeInitType and SetEndlessInitType set it,
	/// and LoadFirstLevel reads it to choose between a balanced level and the fixed first level.
	/// </summary>
	static bool challengeInitType = false;

	public delegate bool LevelCondition(Level lvl);
	/// <summary>
	/// Together with the two fields below, set by NeedSpecialLevels. GetNextLevel applies the
	/// condition on every levelConditionFrequency-th round.
	/// </summary>
	int levelConditionFrequency = 0;
	bool hasLevelCondition = false;
	LevelCondition levelCondition;

	/// <summary>
	/// Wires UI and shared objects, creates the two layer transforms that level objects are
	/// parented to, spawns the single bow, and sets the global 2D physics parameters. The objects
	/// camera ends at (300, 0), and the first-level scroll adds a matching 300 so that it lands
	/// centred.
	/// </summary>
	public override void Init()
	{
		g_instance = this;

		buttonPause.SetHandler(OnPauseTouch);
		buttonPause.gameObject.SetActive(false);
		coinsPanel.HideWithoutAnimation();

		objectsCamera = GameObject.FindGameObjectWithTag("objects_camera").GetComponent<Camera>();
		objectsCamera.transform.localPosition = cameraOffset;

		layerHangmans = new GameObject("layer_hangmans").transform;
		layerHangmans.transform.SetParent(transform);
		layerHangmans.transform.localPosition = Vector3.zero;

		layerClouds = new GameObject("layer_objects").transform;
		layerClouds.transform.SetParent(transform);
		layerClouds.transform.localPosition = Vector3.zero;

		bow = CreateResource("bow", layerHangmans).GetComponent<BowController>();
		// Gravity and iteration counts apply to the whole 2D physics world, not just this state.
		Physics2D.gravity = new Vector2(0, -833.85004f);
		Physics2D.maxTranslationSpeed = 100;
		Physics2D.positionIterations = 10;
		Physics2D.velocityIterations = 10;

		SetInputState(InputState.WAIT_INPUT);
		objectsCamera.transform.localPosition = new Vector3(300f, 0);
	}

	/// <summary>
	/// The aim upgrade level picks the aim visual: level 0 gives the simple arrow, any other level
	/// gives the trajectory preview. Both go through the IAim interface, so the rest of the code
	/// does not depend on which one exists.
	/// </summary>
	void CreateAimingArrow()
	{
		if (GameData.GetInstance().GetAimUpgradeLevel() == 0)
		{
			aimArrow = CreateResource("aiming_arrow_default", layerHangmans).GetComponent<AimDefault>();
		}
		else
		{
			var trajectory = CreateResource("aim_arrow_trajectory", layerHangmans);
			trajectory.transform.localPosition = Vector3.zero;
			aimArrow = trajectory.GetComponent<Trajectory>();
		}

		aimArrow.Hide();
	}

	/// <summary>
	/// Must run after Init, because ParseLevel uses the bow and layers. Water and clouds are
	/// created after the level is parsed so that they can read isWaterLevel.
	/// </summary>
	public void LoadFirstLevel()
	{
		if (challengeInitType)
		{
			ParseLevel(GetNextLevel());
		}
		else
		{
			ParseLevel(Levels.GetInstance().firstLevel);
		}

		CreateWater();
		CreateClouds();
	}

	/// <summary>
	/// Completing the bow tween first makes the vertical jitter apply to the bow's final position.
	/// In a tutorial the jitter is a fixed 200 instead of a random value in the range -300 to 300.
	/// </summary>
	void AddSomeRandomToStartLevel()
	{
		bow.transform.DOComplete();
		if (tutorial == null)
		{
			bow.transform.Translate(0, UnityEngine.Random.Range(-300f, 300f), 0);
		}
		else
		{
			bow.transform.Translate(0, 200f, 0);
		}
		aimArrow.SetPosition(new Vector3(bow.transform.localPosition.x, bow.transform.localPosition.y, -0.7f));
	}

	/// <summary>
	/// Builds a level by cloning the prefab and turning its tagged children into scene objects.
	/// Children that are reparented survive, and Destroy then removes the clone together with the
	/// markers that were consumed (hangman, bow and coin markers are read, not moved).
	/// </summary>
	void ParseLevel(Level level)
	{
		hangmans.Clear();

		mirroredLevel = UnityEngine.Random.value < 0.5f && score != 0;
		isWaterLevel = level.water;

		var newLevel = Instantiate(level.gameObject);
		
		// Iterating from the last child backwards keeps the remaining indices valid while
		// CreateDefaultObject and CreateBonusBow move children out of the clone.
		for (int i = newLevel.transform.childCount - 1; i >= 0; --i)
		{
			var child = newLevel.transform.GetChild(i);

			ParseObject(child);
		}

		CreateFlappers();

		Destroy(newLevel);
	}

	/// <summary>
	/// Places the flapper objects around the level: one below the screen on non-water levels (at
	/// -0.75 of the screen height), plus two vertical ones 700 units left and right of the level
	/// centre.
	/// </summary>
	void CreateFlappers()
	{
		if (!isWaterLevel)
		{
			var flapper = CreateResource("flapper", layerHangmans);
			flapper.transform.localPosition = cameraOffset + new Vector3(0f, -Constants.SCREEN_HEIGHT * 0.5f - Constants.SCREEN_HEIGHT * 0.25f);
			objectsOnCurrentScene.Add(flapper);
		}

		var flapper1 = CreateResource("vertical_flapper", layerHangmans);
		flapper1.transform.localPosition = cameraOffset + new Vector3(-700f, 0);
		objectsOnCurrentScene.Add(flapper1);

		var flapper2 = CreateResource("vertical_flapper", layerHangmans);
		flapper2.transform.localPosition = cameraOffset + new Vector3(700f, 0);
		objectsOnCurrentScene.Add(flapper2);
	}

	/// <summary>
	/// Visits the tree depth-first with children before their parent, unless a LevelObjectSettings
	/// forbids descending. The tag picks the builder: Untagged nodes are skipped, and any unknown
	/// tag is treated as scenery.
	/// </summary>
	void ParseObject(Transform child)
	{
		var settings = child.GetComponent<LevelObjectSettings>();
		bool parseChildren = settings == null || (settings != null && !settings.forbidParsingChildren);

		if (parseChildren && child.childCount > 0)
		{
			for (int i = child.childCount - 1; i >= 0; --i)
			{
				ParseObject(child.transform.GetChild(i));
			}
		}
		string tag = child.tag;
		switch (tag)
		{
		case "hangman":
			CreateHangman(child);
			break;
		case "bow":
			InitBow(child);
			break;
		case "coin":
			CreateCoin(child);
			break;
		case "bonus_bow":
			CreateBonusBow(child);
			break;
		case "Untagged":
			break;
		default:
			CreateDefaultObject(child);
			break;
		}
	}
	
	// get z by tag
	float GetZByTag(string tag)
	{
		switch (tag)
		{
		case "dynamic_wood":
			return 0.1f;
		case "static_wood_back":
			return 0.2f;
		case "static_wood_front":
			return 0.15f;
		case "static_brick":
			return 0.3f;
		case "bonus_bow":
			return -0.5f;
		case "island":
			return 0.13f;
		case "frontground":
			return -0.4f;
		case "background":
			return 0.55f;
		default:
			return 0;
		}
		
	}

	/// <summary>
	/// Moves a scenery object out of the clone into layerHangmans and shifts it by cameraOffset.
	/// Objects carrying a ScaleProtector are mirrored in position only, not in scale. Camera-aware
	/// helpers on the object get the camera or offset they need.
	/// </summary>
	void CreateDefaultObject(Transform transform)
	{
		var obj = transform.gameObject;
		obj.transform.SetParent(layerHangmans);

		obj.transform.localPosition = transform.localPosition + cameraOffset;

		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, GetZByTag(transform.tag));

		TryFlipTransformX (obj, obj.GetComponent<ScaleProtector>() == null);

		objectsOnCurrentScene.Add(obj);

		OutOfBoundsDestructor ootd = obj.GetComponent<OutOfBoundsDestructor>();
		if (ootd != null)
		{
			ootd.SetCamera(objectsCamera);
		}
		
		OutOfBoundsDestructorNoBody ootd_nb = obj.GetComponent<OutOfBoundsDestructorNoBody>();
		if (ootd_nb != null)
		{
			ootd_nb.SetCamera(objectsCamera);
		}
		
		CameraOffset co = obj.GetComponent<CameraOffset>();
		if (co != null)
		{
			co.SetCameraOffset(cameraOffset);
		}
	}

	/// <summary>
	/// Replaces a coin marker with a fresh coin. The rainbow odds grow with round. For example,
	/// round 5 gives 0.19 times the upgrade coefficient, and rounds of 16 or more use the last
	/// entry, 0.5.
	/// </summary>
	void CreateCoin(Transform transform)
	{
		GameObject obj;

		float rainbowChanche = 0;
		
		float[] probability = {
			0f,
			0f,
			0.1f,
			0.13f,
			0.16f,
			0.19f,
			0.21f,
			0.23f,
			0.26f,
			0.29f,
			0.32f,
			0.35f,
			0.38f,
			0.41f,
			0.44f,
			0.47f,
			0.5f
			};

		rainbowChanche = probability[Mathf.Clamp (round, 0, probability.Length - 1)] * GameData.GetInstance ().GetRainbowUpgradeCoeff ();

		if (UnityEngine.Random.value < rainbowChanche)
		{
			obj = CreateResource("coin_rainbow", layerHangmans);
		}
		else
		{
			obj = CreateResource("coin", layerHangmans);
		}


		
		obj.transform.SetParent(layerHangmans);
		obj.transform.localPosition = transform.localPosition + cameraOffset;

		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, GetZByTag(transform.tag));

		TryFlipTransformX (obj, obj.GetComponent<ScaleProtector>() == null);

		objectsOnCurrentScene.Add(obj);
	}

	void CreateBonusBow(Transform transform)
	{
		var obj = transform.gameObject;
		obj.transform.SetParent(layerHangmans);
		
		obj.transform.localPosition = transform.localPosition + cameraOffset;
		
		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, GetZByTag(transform.tag));
		
		// Bonus bows are mirrored in position only. Their rotation is reflected separately below
		// as 180 - z, so that a bow pointing right points left.
		TryFlipTransformX (obj, false);

		if (mirroredLevel)
			obj.transform.localRotation = Quaternion.Euler(0, 0, 180 - obj.transform.localRotation.eulerAngles.z);

		objectsOnCurrentScene.Add(obj);

		OutOfBoundsDestructor ootd = obj.GetComponent<OutOfBoundsDestructor>();
		if (ootd != null)
		{
			ootd.SetCamera(objectsCamera);
		}
	}

	void CreateClouds()
	{
		Clouds c = new Clouds();
		c.SetCamera(objectsCamera);
		c.SetLayer(layerClouds);
		AddGameObject(c);
		c.SpawnStartClouds(isWaterLevel);
	}

	/// <summary>
	/// Spawns one of cloud_1 to cloud_6, since Random.Range excludes the upper int bound.
	/// </summary>
	void CreateCloud(Vector3 pos)
	{
		var cloud = CreateResource("clouds/cloud_" + UnityEngine.Random.Range(1, 7)).GetComponent<CloudController>();
		cloud.transform.SetParent(layerHangmans);
		cloud.transform.localPosition = pos + cameraOffset;
		objectsOnCurrentScene.Add(cloud.gameObject);
	}

	/// <summary>
	/// Tweens the single bow to the marker's pose over 1 s instead of creating a new one. When the
	/// level is mirrored, x becomes 2*cameraOffset.x - x and the z angle becomes 180 - z.
	/// </summary>
	void InitBow(Transform transform)
	{
		Vector3 pos = new Vector3(transform.localPosition.x, transform.localPosition.y, 0) + cameraOffset;
		Quaternion rot = transform.localRotation;

		if (mirroredLevel)
		{
			pos.x = pos.x + (cameraOffset.x - pos.x) * 2;
			rot = Quaternion.Euler(rot.eulerAngles.x, rot.eulerAngles.y, 180 - rot.eulerAngles.z);
		}
		bow.transform.DOLocalMove(new Vector3(pos.x, pos.y, -0.6f), 1f);
		bow.transform.DOLocalRotate(rot.eulerAngles, 1f, RotateMode.Fast);
		if (needCompleteBowTween)
		{
			bow.transform.DOComplete();
			needCompleteBowTween = false;
		}
	}

	public void CompleteBowMovingTween()
	{
		needCompleteBowTween = true;
	}

	/// <summary>
	/// Reflects x about cameraOffset.x. For example, with cameraOffset.x 1000, x 1200 becomes 800.
	/// When invert_scale is true, the sprite is also flipped by negating scale.x and the z
	/// rotation.
	/// </summary>
	void TryFlipTransformX(GameObject obj, bool invert_scale)
	{
		if (mirroredLevel)
		{
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x + (cameraOffset.x - obj.transform.localPosition.x) * 2, obj.transform.localPosition.y, obj.transform.localPosition.z);
			if (invert_scale)
			{
				obj.transform.localScale = new Vector3(-obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
				obj.transform.localRotation = Quaternion.Euler(0, 0, -obj.transform.eulerAngles.z);
			}		
		}
	}

	/// <summary>
	/// Builds a hangman from a marker that holds a HangmanController for its settings. The body
	/// hangs rope_segments_count*10 + 38 units below the marker. For example, 5 segments place it
	/// 88 units lower, so the rope's top ends near the marker.
	/// </summary>
	void CreateHangman(Transform marker_transform)
	{
		int rope_segments_count = marker_transform.GetComponent<HangmanController>().ropeSegments;
		bool incline_left = marker_transform.GetComponent<HangmanController>().inclineLeft;

		var hangmanObject = CreateResource("hangman", layerHangmans);
		var ho = hangmanObject.GetComponent<HangmanController>();
		ho.ApplySkin();
		
		// Horizontal shift of the rope from the head, so the hangman leans. Mirroring negates it
		// so that the lean stays consistent with the flipped layout.
		float offset = incline_left ? 10 : -10;
		if (mirroredLevel)
		{
			offset *= -1;
		}
		hangmanObject.transform.localPosition = marker_transform.localPosition + cameraOffset - new Vector3(0, rope_segments_count*10) - new Vector3(0, 38);
		hangmanObject.transform.localPosition = new Vector3(hangmanObject.transform.localPosition.x, hangmanObject.transform.localPosition.y, -0.3f);
		
		hangmans.Add(ho);

		// Recounted on every hangman, so after parsing it equals the number of hangmen on this
		// level.
		hangmansToSaveLeft = hangmans.Count;

		ho.Rock();

		if (immortalHangmans)
		{
			ho.Immortal();
		}

		if (fastDie)
		{
			ho.FastDie();
		}

		TryFlipTransformX (ho.gameObject, false);

		gameObjectsOnCurrentScene.Add(ho);

		var head_pos = (Vector2)ho.headBody.transform.localPosition;
		
		// create ropes
		var ropeSegments = new List<GameObject>();
		// Segments are stacked upward from 20 below the head in steps of 10, in the hangman's
		// local space.
		for (int i = 0; i < rope_segments_count; ++i)
		{
			var obj = CreateResource("rope_segment", ho.transform);
			obj.name = "rope_segment_" + i;
			obj.transform.localPosition = new Vector3(head_pos.x - offset, head_pos.y + 10 * i - 20, 0.5f);
			ropeSegments.Add(obj);
		}
		// Each segment is hinged to the next one up at local (0, 5). An added hinge then ties
		// segment 0 to the head body, which forms a chain from the head to the top segment.
		for (int i = 0; i < ropeSegments.Count - 1; ++i)
		{
			var hj = ropeSegments[i].GetComponent<HingeJoint2D>();
			hj.connectedBody = ropeSegments[i + 1].GetComponent<Rigidbody2D>();
			hj.anchor = new Vector2(0, 5);
		}

		var hj1 = ropeSegments[ropeSegments.Count - 1].GetComponent<HingeJoint2D>();
		hj1.anchor = new Vector2(0, 5);
		var hj2 = ropeSegments[0].AddComponent<HingeJoint2D>();
		hj2.anchor = new Vector2(0, 0);
		hj2.connectedBody = ho.headBody;

		ho.SetRope(ropeSegments);
		AddGameObject(ho);

		ho.SetCamera(objectsCamera);

		// On the idle menu level (score 0, no challenge) health bars stay hidden. RunGame and
		// RunChallengeGame show them.
		if (score == 0 && challenge == null)
		{
			ho.HideHealthBar();
		}

		gameObjectsOnCurrentScene.Add(ho);
	}
	
	/// <summary>
	/// Starts aiming only if the base state did not consume the press, the state is waiting for
	/// input, arrows remain (when limited), and the cooldown has expired. The press point becomes
	/// the drag origin.
	/// </summary>
	public override bool OnMouseDown(Vector2 pos)
	{
		bool res = base.OnMouseDown(pos);
		
		if (inputState == InputState.WAIT_INPUT && !res)
		{
			if (hasArrowsLimit && arrowsLimit <= 0)
			{
				return res;
			}

			if (timeBeforeCanShoot < 0)
			{
				shootingPower = 10f;
				startDragPoint = pos;
				
				SetInputState(InputState.TAKE_AIM);
			}
			
		}

		return res;
	}

	/// <summary>
	/// Aim direction points from the finger back toward the drag start, like pulling a slingshot.
	/// Past 10 units only the bow and arrow turn, and past 50 units power is computed. For example,
	/// a drag of 120 gives 10 + (120/7)*2^0.4 ≈ 32.6, so k ≈ 0.45 and the arrow speed is ≈ 978.
	/// </summary>
	public override void OnMouseMove(Vector2 pos)
	{
		base.OnMouseMove(pos);

		switch (inputState)
		{
			case InputState.TAKE_AIM:
				var dir = (Vector2)(startDragPoint - new Vector3(pos.x, pos.y)).normalized;
				var dist = Vector2.Distance(startDragPoint, pos);
				float angle = Utils.RadToGrad(Mathf.Atan2(dir.y, dir.x));
				if (dist > 10)
				{
					aimArrow.SetRotation(angle);
					bow.transform.localRotation = Quaternion.Euler(0, 0, angle);
				}
				if (dist > 50)
				{
					shootingPower = 10f +
						(dist / 7) * Mathf.Pow(dist / 60f, 0.4f);
					shootingPower = Mathf.Clamp(shootingPower, 10f, 60f);
					float k = (shootingPower - 10f) / 50f;
					aimArrow.SetPower(shootingPower / 55f);
					aimArrow.Show();

					bow.TryStretch();
					bow.SetStretchPower(k);
					aimArrow.SetData(bow.transform.localPosition, dir * shootingPower * 30);
					aimArrow.SetPosition(bow.transform.localPosition + new Vector3(dir.x, dir.y) * 85);

					Color yellow = Utils.ToUnityColor(0xFFE846);
					Color red = Utils.ToUnityColor(0xFF673F);

					// Colour blends linearly from the first colour at k = 0 to the second at k =
					// 1.
					aimArrow.SetColor(yellow + (red - yellow) * k);
				}
				else
				{
					bow.CancelStretch();
					aimArrow.Hide();
				}

				break;
			case InputState.WAIT_INPUT:
				// A move while waiting counts as a press, so holding the finger down through the
				// cooldown starts aiming as soon as it expires.
				OnMouseDown(pos);
				break;
		}
	}
	
	/// <summary>
	/// Releasing more than 50 units from the start fires with the last computed power, spends an
	/// arrow and starts the 0.25 s cooldown. A shorter drag cancels the aim without a shot.
	/// </summary>
	public override bool OnMouseUp(Vector2 pos)
	{
		if (inputState == InputState.TAKE_AIM)
		{
			if (Vector2.Distance(startDragPoint, pos) > 50)
			{
				bow.Fire();
				SetInputState(InputState.WAIT_INPUT);
				var dir = (Vector2)(startDragPoint - new Vector3(pos.x, pos.y));
				dir.Normalize();
				
				dir *= shootingPower * 30;
				
				CreateArrow(bow.transform.localPosition, dir);
				
				arrowsLimit--;
				arrowsLimitText.text = arrowsLimit.ToString();
				
				timeBeforeCanShoot = 0.25f;
			}
			else
			{
				bow.StopAiming();
				SetInputState(InputState.WAIT_INPUT);
			}
		}
		
		return base.OnMouseUp(pos);
	}
	
	void SetGamePlayState(GamePlayState state)
	{
		gameplayState = state;
	}

	/// <summary>
	/// Every state hides the aim visual. CANT_INPUT also stops the bow aiming, which is used during
	/// level transitions.
	/// </summary>
	void SetInputState(InputState state)
	{
		inputState = state;

		switch (state)
		{
			case InputState.WAIT_INPUT:
				if (aimArrow != null)
					aimArrow.Hide();
				break;
			case InputState.TAKE_AIM:
				if (aimArrow != null)
					aimArrow.Hide();
				break;
			case InputState.CANT_INPUT:
				if (aimArrow != null)
					aimArrow.Hide();
				bow.StopAiming();
				break;
		}
	}
	
	/// <summary>
	/// Spawns an arrow with the given velocity. Physics collisions are switched off between its
	/// body and head and the body and head of every arrow still alive, so that arrows never hit
	/// each other.
	/// </summary>
	public ArrowController CreateArrow(Vector2 pos, Vector2 velocity)
	{
		var objArrow = CreateResource("arrow", layerHangmans).GetComponent<ArrowController>();
		// The head has a collider of its own: it is set aside from the other arrows' parts too.
		var head = objArrow.body.transform.Find("head").GetComponent<Collider2D>();
		foreach (var arr in arrows)
		{
			if (arr != null)
			{
				Physics2D.IgnoreCollision(
					objArrow.body.GetComponent<Collider2D>(),
					arr.body.GetComponent<Collider2D>()
				);
				var otherHead = arr.body.transform.Find("head").GetComponent<Collider2D>();
				Physics2D.IgnoreCollision(head, arr.body.GetComponent<Collider2D>());
				Physics2D.IgnoreCollision(head, otherHead);
				Physics2D.IgnoreCollision(objArrow.body.GetComponent<Collider2D>(), otherHead);
			}
		}

		objArrow.transform.localPosition = new Vector3(pos.x, pos.y, -0.35f);
		
		objArrow.SetVelocity(velocity);
		objArrow.SetCamera(objectsCamera);
		
		arrows.Add(objArrow);
		
		objectsOnCurrentScene.Add(objArrow.gameObject);

		return objArrow;
	}

	/// <summary>
	/// Counts down the cooldown and the time limit, and checks arrow exhaustion each frame. A time
	/// limit at 0 reports timeIsOver every frame, which ReportChallengeAction ignores once the
	/// challenge has failed or an outcome is pending.
	/// </summary>
	public override void UpdateLogic(float dt)
	{
		base.UpdateLogic(dt);

		timeBeforeCanShoot -= dt;

		if (hasTimeLimit)
		{
			if (gameplayState != GamePlayState.TRANSITION &&
			    gameplayState != GamePlayState.WAIT_FOR_TRANSITION)
				timeLimit -= dt;

			if (timeLimit <= 0)
			{
				timeLimit = 0;

				ReportChallengeAction (ChallengeAction.timeIsOver);
			}

			timeLimitText.text = GetTimeString ((int)timeLimit);
		}

		if (hasArrowsLimit)
		{
			CheckOutOfArrows();
		}

		if (Constants.DEBUG_MODE)
		{
			if (Input.GetKeyDown (KeyCode.A))
			{
				OnLoseTimerTick();
			}
		}
	}

	/// <summary>
	/// Finds the hangman whose rope contains this segment, or returns null. Unlike KillRope, it
	/// changes nothing.
	/// </summary>
	public HangmanController FindRopeOwner(GameObject rope_segment)
	{
		HangmanController owner = null;
		foreach (var hm in hangmans)
		{
			if (hm.IsItYourRopeSegment(rope_segment))
			{
				owner = hm;
				break;
			}
		}
		
		return owner;
	}

	/// <summary>
	/// Asks each hangman to destroy the segment, stopping at the first that owns it. A cut frees
	/// that hangman. Score and the flying label are added only if it is still alive, but it always
	/// counts toward finishing the level.
	/// </summary>
	public HangmanController KillRope(GameObject rope_segment, int saved_count)
	{
		HangmanController owner = null;
		foreach (var hm in hangmans)
		{
			if (hm.TryToDestroyRopeSegment(rope_segment))
			{
				owner = hm;
				break;
			}
		}
		if (owner != null)
		{
			DNSoundManager.GetInstance().PlaySound(Utils.AnyOf (cutRopeSounds), 1);

			hangmansToSaveLeft--;

			if (owner.IsAlive())
			{
				AddScore(saved_count);
				ShowFlyingScore(rope_segment.transform.position - cameraOffset, saved_count);
			}
			
			CheckWin();
		}
		return owner;
	}

	/// <summary>
	/// Shows a "+N" label 80 units above the cut. It fades in over 0.3 s, rises 80 units over 1.1
	/// s, and fades out after 0.8 s.
	/// </summary>
	void ShowFlyingScore(Vector3 pos, int saved_count)
	{
		var flying = CreateResource("x1", layerHangmans);
		flying.transform.position = pos + new Vector3(0, 80f);

		flying.transform.localPosition = new Vector3(flying.transform.localPosition.x, flying.transform.localPosition.y, -0.4f);

		var t = flying.GetComponent<Text>();
		t.text = "+" + saved_count;

		t.color = new Color(t.color.r, t.color.g, t.color.b, 0);
		t.DOFade(1, 0.3f);
		t.transform.DOLocalMoveY(flying.transform.localPosition.y + 80, 1.1f);
		t.DOFade(0, 0.3f).SetDelay(0.8f);

		objectsOnCurrentScene.Add(flying);
	}

	/// <summary>
	/// Runs once the last hangman is freed. The guard stops a level win while a lose or outcome
	/// timer is pending.
	/// </summary>
	void CheckWin()
	{
		if (hangmansToSaveLeft == 0 && gameplayState != GamePlayState.WAIT_LOSE_OR_WIN)
		{
			ReportChallengeAction (ChallengeAction.clearLevel);

			GameData.GetInstance().OnTutorialShowed();

			ScrollToNextLevel (GetNextLevel(), true, false, Vector3.zero);

			if (tutorial != null)
			{
				tutorial.KillObject ();
				tutorial = null;
			}
		}
	}

	void HideButtonPause()
	{
		buttonPause.RunHideWithAlphaAnim (0);
		coinsPanel.HideWithoutAnimation();
	}

	public void ScrollToFirstLevel()
	{
		HideScoreText ();
		ScrollToNextLevel (Levels.GetInstance().firstLevel, false, true, Vector3.zero);
	}

	public void ScrollToEmptyLevel(Vector3 offset)
	{
		ScrollToNextLevel(Levels.GetInstance().emptyLevel, false, false, offset);
	}

	public void ScrollToGiftLevel()
	{
		ScrollToNextLevel(Levels.GetInstance().giftLevel, false, false, Constants.OFFSET_RIGHT);
	}
	
	/// <summary>
	/// Scrolls the camera to a new level. A zero offset lets GetNextCameraOffset choose the
	/// direction. In gameplay the scroll waits 2.5 s and then moves over 1.5 s; otherwise it starts
	/// at once and takes 0.8 s. A delay other than -1 replaces the wait.
	/// </summary>
	public void ScrollToNextLevel(Level level, bool gameplay, bool first_level, Vector3 offset, float delay = -1)
	{
		Vector3 camera_offset = offset == Vector3.zero ? GetNextCameraOffset (level.water, first_level) : offset;

		gameplayMode = gameplay;
		float transition_time = gameplay ? 1.5f : 0.8f;
		float wait_time = gameplay ? 2.5f : 0;

		if (delay != -1)
			wait_time = delay;

		if (first_level)
		{
			score = 0;
		}

		if (!gameplay)
		{
			bow.Hide();

			HideButtonPause();

			if (aimArrow != null)
			{
				aimArrow.Hide();
			}
		}
		else
		{
			SetGamePlayState(GamePlayState.WAIT_FOR_TRANSITION);
		}

		// Matches the (300, 0) start position set in Init, so that the first level ends centred.
		Vector3 report_win_offset = first_level ? new Vector3(300f, 0) : Vector3.zero;
	
		round++;
		// Fires 0.1 s before the camera starts moving, after round has already been incremented.
		AddGameObject( new DNTimer(ReportWin, wait_time - 0.1f, 1) );

		objectsCamera.transform.DOKill(true);
		// The level is built when the tween starts, i.e. after the delay, and the old objects are
		// cleared when it completes. Killing existing tweens with completion first lets an earlier
		// scroll finish its callbacks before a new scroll starts.
		objectsCamera.transform.DOLocalMove (cameraOffset + camera_offset + report_win_offset, transition_time).SetEase(Ease.OutQuart).SetDelay(wait_time).OnStart(() => LoadNextLevel (level, transition_time, camera_offset)).OnComplete(() => OnCameraScrollingToNextLevelEnded());
	}

	public void CompleteLevelScrollTween()
	{
		objectsCamera.transform.DOComplete(true);
	}

	void CancelScrollingToNextLevel()
	{
		objectsCamera.transform.DOKill(false);
	}

	/// <summary>
	/// Skips the round that directly follows a resurrection. Resurrect stores round and then
	/// ScrollToNextLevel increments it, so here resurrectRound equals round - 1.
	/// </summary>
	void ReportWin()
	{
		if (score != 0 && !(resurrectRound == round - 1))
			ReportChallengeAction (ChallengeAction.winLevelStartNext);
	}

	public void KillTweens()
	{
		objectsCamera.transform.DOKill (false);
	}

	/// <summary>
	/// Picks the scroll step from the current and next level kinds. Water to water and land to land
	/// scroll right. Water to land moves by +VERT_SCROLL_TRANSITION_VALUE on y, and land to water
	/// by the negative value. For the first level only the current kind matters.
	/// </summary>
	Vector3 GetNextCameraOffset(bool next_water, bool first_level)
	{
		if (first_level)
		{
			if (isWaterLevel)
			{
				return Constants.OFFSET_LEFT;
			}
			else
			{
				return new Vector3(0, -Constants.VERT_SCROLL_TRANSITION_VALUE);
			}
		}
		else
		{
			if (isWaterLevel && next_water)
			{
				return Constants.OFFSET_RIGHT;
			}
			else if (isWaterLevel && !next_water)
			{
				return new Vector3(0, Constants.VERT_SCROLL_TRANSITION_VALUE);
			}
			else if (!isWaterLevel && next_water)
			{
				return new Vector3(0, -Constants.VERT_SCROLL_TRANSITION_VALUE);
			}
			else if (!isWaterLevel && !next_water)
			{
				return Constants.OFFSET_RIGHT;
			}
		}

		return Constants.OFFSET_RIGHT;
	}

	/// <summary>
	/// A test level overrides everything else. When a condition is active and (round + 1) is a
	/// multiple of the frequency (for example frequency 3 gives rounds 2, 5 and 8), up to 100
	/// levels are drawn for round and the first one the condition accepts is used; otherwise the
	/// result of one more plain call is returned.
	/// </summary>
	Level GetNextLevel()
	{
		if (Levels.GetInstance().testLevel)
			return Levels.GetInstance().testLevel;

		if (hasLevelCondition && ((round + 1) % levelConditionFrequency == 0))
		{
			for (int i = 0; i < 100; ++i)
			{
				var lvl = Balance.GetLevelObjectByRound(round);
				if (levelCondition(lvl))
				{
					return lvl;
				}
			}
		}

		return Balance.GetLevelObjectByRound(round);
	}

	void HideScoreText()
	{
		scoreText.DOFade (0, 0.4f);
	}

	void ShowScoreText()
	{
		scoreText.text = "0";
		scoreText.enabled = true;
		scoreText.color = new Color(scoreText.color.r, scoreText.color.g, scoreText.color.b, 0);
		scoreText.DOFade(1, 0.5f).SetDelay(0.5f);
	}

	/// <summary>
	/// Starts an endless run from the menu level that is already on screen. It resets round and
	/// score, pulls the camera back to cameraOffset over 0.9 s (gameplay state stays TRANSITION
	/// until then), and forwards the touch so that aiming can begin at once unless a tutorial is
	/// running.
	/// </summary>
	public void RunGame(Vector2 mouse_pos)
	{
		if (GameData.GetInstance().NeedShowTutorial())
		{
			tutorial = new Tutorial();
			AddGameObject(tutorial);

			foreach (var hm in hangmans)
			{
				// During the tutorial the hangmen do not lose health while they hang.
				hm.SetZeroDieSpeed();
			}
		}

		CreateAimingArrow();

		resurrectRound = -1;
		round = 0;
		coinsPanel.UpdateValue();
		ResetLoseTimer();

		SetGamePlayState (GamePlayState.TRANSITION);
		gameplayMode = true;
		objectsCamera.transform.DOLocalMove (cameraOffset, 0.9f).SetEase (Ease.OutQuart).OnComplete(() => {
			SetGamePlayState (GamePlayState.NORMAL);
		});
		score = 0;

		ShowScoreText();

		foreach (var hangman in hangmans)
		{
			hangman.ShowHealthBar();
		}

		if (mouse_pos != Constants.OUT_OF_BOUNDS_POS && tutorial == null)
			OnMouseDown(mouse_pos);

		bow.Show ();

		buttonPause.gameObject.SetActive(true);
		buttonPause.RunShowWithAlphaAnim (0.5f);
		coinsPanel.Show();

		AddSomeRandomToStartLevel();

		// Runs last, so an endless run never inherits challenge limits or flags from an earlier
		// challenge.
		ResetChallengesData();
	}

	/// <summary>
	/// Starts play without the camera pull-back of RunGame. The camera is placed at cameraOffset at
	/// once and the bow tween is completed.
	/// </summary>
	public void RunChallengeGame()
	{
		gameplayMode = true;

		CreateAimingArrow();

		objectsCamera.transform.localPosition = cameraOffset;
		SetGamePlayState (GamePlayState.NORMAL);

		score = 0;
		
		bow.Show ();
		bow.transform.DOComplete();
		
		foreach (var hangman in hangmans)
		{
			hangman.ShowHealthBar();
		}
		
		buttonPause.gameObject.SetActive(true);
		buttonPause.RunShowWithAlphaAnim (0.5f);
	}

	/// <summary>
	/// Hands the current object lists over to the old lists, so that objects of the level now
	/// loading go into empty lists and only the previous level's objects are destroyed when the
	/// scroll ends.
	/// </summary>
	void PrepareOldObjectsForDestruction()
	{
		objectsOnOldScene = new List<GameObject>(objectsOnCurrentScene);
		objectsOnCurrentScene.Clear();

		gameObjectsOnOldScene = new List<DNGameObject>(gameObjectsOnCurrentScene);
		gameObjectsOnCurrentScene.Clear();
	}

	void ClearOldArrows()
	{
		foreach (var arrow in arrows)
		{
			if (arrow != null)
				Destroy(arrow.gameObject);
		}
		arrows.Clear();
	}

	void ClearOldObjects()
	{
		foreach (var o in gameObjectsOnOldScene)
		{
			if (o != null)
				o.KillObject();
		}
		gameObjectsOnOldScene.Clear();

		foreach (var obj in objectsOnOldScene)
		{
			Destroy (obj);
		}
		objectsOnOldScene.Clear();
	}
	
	void OnCameraScrollingToNextLevelEnded()
	{
		ClearOldObjects();
		SetGamePlayState (GamePlayState.NORMAL);
	}
	
	/// <summary>
	/// Tween start callback. Shifting cameraOffset first makes ParseLevel build the new level at
	/// the camera's destination. In gameplay, input is blocked and old arrows survive until 0.5 s
	/// before the scroll ends.
	/// </summary>
	void LoadNextLevel(Level level, float transition_time, Vector3 camera_offset)
	{
		cameraOffset = cameraOffset + camera_offset;

		starsCollectedOnThisLevel = 0;

		if (gameplayMode)
		{
			SetGamePlayState (GamePlayState.TRANSITION);
			SetInputState (InputState.CANT_INPUT);
			AddGameObject(new DNTimer( () => {
				ClearOldArrows();
				SetInputState(InputState.WAIT_INPUT);
			}, transition_time - 0.5f, 1));

			bow.OnStartTransition();
		}

		PrepareOldObjectsForDestruction();
		
		ParseLevel(level);
	}
	
	/// <summary>
	/// Adds to score unless an outcome is pending, and reports the save to the challenge. The label
	/// shrinks in x over 0.2 s, swaps its text, then grows back over 0.2 s. A call during the
	/// shrink is covered by the pending text swap. A call during the regrow sets needNewScoreAnim,
	/// which replays the animation once it ends.
	/// </summary>
	public void AddScore(int delta)
	{
		needNewScoreAnim = false;
		if (gameplayState != GamePlayState.WAIT_LOSE_OR_WIN)
			score += delta;
		ReportChallengeAction (ChallengeAction.saveHangman, delta);

		switch (scoreAnimationPhase)
		{
			case ScoreAnimationPhase.NO_ANIM:
				scoreAnimationPhase = ScoreAnimationPhase.PHASE_1;
				scoreText.transform.DOScaleX (0, 0.2f).OnComplete(() => {
					scoreAnimationPhase = ScoreAnimationPhase.PHASE_2;
					scoreText.text = score.ToString();
				});
				scoreText.transform.DOScaleX (1, 0.2f).SetDelay(0.2f).OnComplete(() => {
					scoreAnimationPhase = ScoreAnimationPhase.NO_ANIM;
					if (needNewScoreAnim)
						AddScore(0);
				});
			break;

			case ScoreAnimationPhase.PHASE_1:
			break;

			case ScoreAnimationPhase.PHASE_2:
				needNewScoreAnim = true;
			break;
		}
	}

	/// <summary>
	/// A soul appears when a hangman dies, and the run is lost.
	/// </summary>
	public void SpawnSoul(Vector3 pos)
	{
		var obj = CreateResource("soul", layerHangmans);
		obj.transform.localPosition = new Vector3(pos.x, pos.y, -0.55f);

		obj.GetComponent<SoulController>().SetX(pos.x);

		objectsOnCurrentScene.Add(obj);

		Lose();
	}

	/// <summary>
	/// Starts the 2.5 s lose countdown unless another outcome timer is already running.
	/// </summary>
	void Lose()
	{
		if (loseOrWinTimer == null || loseOrWinTimer.IsDead())
		{
			if (challenge != null)
			{
				ShowChallengeFailedEffect();
			}

			SetGamePlayState(GamePlayState.WAIT_LOSE_OR_WIN);
			loseOrWinTimer = new DNTimer(OnLoseTimerTick, 2.5f, 1);
			AddGameObject(loseOrWinTimer);
		}
	}

	/// <summary>
	/// Shows the effect before GameData records the completion, so that the 20-coin reward inside
	/// the effect applies only the first time this challenge is completed. The level scroll is
	/// cancelled so that the game stays on the current view.
	/// </summary>
	void CompleteChallenge()
	{
		if (loseOrWinTimer == null || loseOrWinTimer.IsDead())
		{
			ShowChallengeCompletedEffect();
			GameData.GetInstance().CompleteChallenge(challenge.GetNumber());

			ResetLoseTimer();
			CancelScrollingToNextLevel();

			SetGamePlayState(GamePlayState.WAIT_LOSE_OR_WIN);
			loseOrWinTimer = new DNTimer(OnChallengeCompleteTimerTick, 2.5f, 1);
			AddGameObject(loseOrWinTimer);
		}
	}
	void FailChallenge()
	{
		if (loseOrWinTimer == null || loseOrWinTimer.IsDead())
		{
			if (challenge != null)
			{
				StatisticsManager.GetInstance().Report ("event_fail_challenge", challenge.GetNumber());
			}

			ResetLoseTimer();
			CancelScrollingToNextLevel();

			ShowChallengeFailedEffect();

			SetGamePlayState(GamePlayState.WAIT_LOSE_OR_WIN);
			loseOrWinTimer = new DNTimer(OnChallengeFailedTimerTick, 2.5f, 1);
			AddGameObject(loseOrWinTimer);
		}
	}

	void ResetLoseTimer()
	{
		if (loseOrWinTimer != null)
		{
			loseOrWinTimer.KillObject();
			loseOrWinTimer = null;
		}
	}

	/// <summary>
	/// Requires a rewarded video to be available. After a resurrection at round r, the next one is
	/// allowed from round r + 3 (for example 4, then 7 or later).
	/// </summary>
	bool CanResurrectOnThatRound()
	{
		if (!AdsManger.GetInstance().CanShowRewardedVideoAds())
		{
			return false;
		}

		if (resurrectRound == -1)
		{
			return true;
		}
		else
		{
			return (round - resurrectRound) > 2;
		}
	}

	/// <summary>
	/// Decides what follows the lose countdown. A challenge offers resurrection only after
	/// progress; endless mode offers it only above 5 points. Otherwise it goes to the challenge
	/// screen or the lose screen.
	/// </summary>
	void OnLoseTimerTick()
	{
		if (challenge != null)
		{
			if (CanResurrectOnThatRound() && wasChallengeProgress)
			{
				var cfa = (DNStateManager.GetInstance().PushState(States.CONTINUE_FOR_ADS_STATE) as ContinueForAdsState);
				cfa.SetCallBack(Resurrect, OnCancelResurrection);
			}
			else
			{
				GoChallengesState(false);
			}

		}
		else
		{
			if (score > 5 && CanResurrectOnThatRound())
			{
				var cfa = (DNStateManager.GetInstance().PushState(States.CONTINUE_FOR_ADS_STATE) as ContinueForAdsState);
				cfa.SetCallBack(Resurrect, OnCancelResurrection);
			}
			else
			{
				GoLoseState();
			}
		}
	}

	void OnChallengeCompleteTimerTick()
	{
		GoChallengesState(true);
	}

	void OnChallengeFailedTimerTick()
	{
		if (CanResurrectOnThatRound() && wasChallengeProgress)
		{
			var cfa = (DNStateManager.GetInstance().PushState(States.CONTINUE_FOR_ADS_STATE) as ContinueForAdsState);
			cfa.SetCallBack(Resurrect, OnCancelResurrection);
		}
		else
		{
			GoChallengesState(false);
		}
	}

	void OnCancelResurrection()
	{
		StatisticsManager.GetInstance().Report ("event_cancel_resurrection");

		if (challenge == null)
		{
			GoLoseState();
		}
		else
		{
			GoChallengesState(false);
		}
	}

	/// <summary>
	/// Tops arrows up to at least 5 and time to at least 15 s, clears the challenge failure, and
	/// scrolls to a fresh level after 0.3 s.
	/// </summary>
	void Resurrect()
	{
		StatisticsManager.GetInstance().Report ("event_resurrect");

		resurrectRound = round;

		if (arrowsLimit < 5)
		{
			arrowsLimit = 5;
			arrowsLimitText.text = arrowsLimit.ToString();
		}
		if (timeLimit < 15f)
		{
			timeLimit = 15f;
			timeLimitText.text = GetTimeString((int)timeLimit);
		}

		if (challenge != null)
		{
			challenge.Unfail();
		}

		ResetLoseTimer();
		ScrollToNextLevel(GetNextLevel(), true, false, Vector3.zero, 0.3f);
	}

	void GoChallengesState(bool complete)
	{
		ResetLoseTimer();
		GameData.GetInstance().OnEndChallengeGame();
		DNStateManager.GetInstance().PushState<PlayToChallengeTransitionState>().SetData(challenge.GetNumber(), complete, challengeForAds);
	}

	/// <summary>
	/// Scrolls the world to the empty level before the lose screen opens. OnEndGame records the run
	/// and tells whether it set a new maximum.
	/// </summary>
	void GoLoseState()
	{
		ResetLoseTimer();

		ScrollToEmptyLevel(Vector3.zero);

		bool is_new_max = GameData.GetInstance().OnEndGame(score, round);
		var ls = DNStateManager.GetInstance().PushState(States.LOSE_STATE) as LoseState;
		ls.InitData(is_new_max, score);
		
		scoreText.enabled = false;
	}

	public void DestroyArrow(ArrowController arrow)
	{
		arrows.Remove(arrow);
		Destroy(arrow.gameObject);
	}

	/// <summary>
	/// Pauses when the app loses focus, except in debug mode.
	/// </summary>
	public override void OnLostFocus()
	{
		if (!Constants.DEBUG_MODE)
			DNStateManager.GetInstance().PushState(States.PAUSE_STATE);
	}
	
	void OnPauseTouch()
	{
		var ps = DNStateManager.GetInstance().PushState (States.PAUSE_STATE);
		if (challenge != null)
		{
			(ps as PauseState).SetChallengeText(challenge.GetNumber(), challenge.GetDescription());
		}
	}

	/// <summary>
	/// Parents the main menu transform under the root and destroys it 0.6 s later.
	/// </summary>
	public void AddMainMenuAnim(Transform trans)
	{
		mainMenuTransform = trans;
		mainMenuTransform.SetParent(GetRoot().transform);
		AddGameObject( new DNTimer(KillMainMenu, 0.6f, 1) );
	}

	void KillMainMenu()
	{
		if (mainMenuTransform != null)
		{
			Destroy(mainMenuTransform.gameObject);
		}
	}

	/// <summary>
	/// On land levels the water is placed one vertical scroll step lower, so that a later water
	/// level scrolled downward finds it in view.
	/// </summary>
	void CreateWater()
	{
		water = CreateResource("water", layerHangmans).GetComponent<WaterController>();
		if (isWaterLevel)
		{
			water.transform.localPosition = new Vector3(0, 0, 0);
		}
		else
		{
			water.transform.localPosition = new Vector3(0, -Constants.VERT_SCROLL_TRANSITION_VALUE, 0);
		}
		water.SetCamera(objectsCamera);
	}

	/// <summary>
	/// Drops a spinning gift coin from 1200 units above the level centre with a random x within
	/// ±180, a random spin and a downward speed of 500 to 1500.
	/// </summary>
	public void SpawnGiftCoin()
	{
		var gift = CreateResource("bonus_coin", layerHangmans);
		gift.transform.localPosition = cameraOffset + new Vector3(UnityEngine.Random.Range(-180f, 180f), 1200f);
		gift.transform.localPosition = new Vector3(gift.transform.localPosition.x, gift.transform.localPosition.y, -0.1f);
		gift.transform.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360f));
		gift.transform.localScale = Vector3.one * 1.2f;
		gift.GetComponent<Rigidbody2D>().angularVelocity = UnityEngine.Random.Range(-700f, 700f);
		gift.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(-1500f, -500f));
		objectsOnCurrentScene.Add(gift);
	}

	public bool IsWaterLevel()
	{
		return isWaterLevel;
	}

	/// <summary>
	/// Works on objects with a Rigidbody2D. The splash point is built by adding the local positions
	/// of every parent up to layerHangmans. The sound plays at most once per 0.3 s of liveTime,
	/// while three splash particles are spawned every time.
	/// </summary>
	public void CreateWaterSplash(GameObject go)
	{
		var rb = go.GetComponent<Rigidbody2D>();
		if (rb != null)
		{
			Vector3 vel = rb.velocity;
			Vector3 pos = go.transform.localPosition;
			for (var tr = go.transform.parent; tr != null && tr != layerHangmans.transform; tr = tr.parent)
			{
				pos += tr.transform.localPosition;
			}

			if (liveTime - lastWaterSplashTime > 0.3f)
			{
				lastWaterSplashTime = liveTime;
				DNSoundManager.GetInstance().PlaySound("water_splash", 0.7f);
			}

			for (int i = 0; i < 3; ++i)
			{
				var obj = CreateResource("water_splash", layerHangmans);
				obj.transform.localPosition = new Vector3(pos.x, pos.y, -0.39f);
				objectsOnCurrentScene.Add(obj);
				obj.GetComponent<SplashController>().SetVelocity(vel.magnitude);
			}
		}
	}

	/// <summary>
	/// Each call counts as one star for IsAllStarsCollected, whatever the number of coins.
	/// </summary>
	public void AddCoins(int coins)
	{
		GameData.GetInstance().AddCoins(coins);
		coinsPanel.UpdateValue();
		ReportChallengeAction (ChallengeAction.collectStar);
		starsCollectedOnThisLevel ++;
	}

	public void CreateBottlePieces(Vector3 pos)
	{
		ReportChallengeAction (ChallengeAction.destructBottle);

		// Spawns bottle_piece_1 to bottle_piece_3, each thrown upward with a random spin.
		for (int i = 1; i < 4; ++i)
		{
			var obj = GetInstance().CreateResource("bottle_piece_" + i, layerHangmans);
			obj.transform.localPosition = new Vector3(pos.x, pos.y, -0.401f);
			obj.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(-300f, 300f), UnityEngine.Random.Range(100f, 400f));
			obj.GetComponent<Rigidbody2D>().angularVelocity = UnityEngine.Random.Range(-200f, 200f);
			objectsOnCurrentScene.Add(obj);
		}
	}

	public bool IsTutorial()
	{
		return tutorial != null;
	}

	/// <summary>
	/// Creates a new challenge set and takes the challenge at the given index, then swaps the score
	/// and coin UI for the challenge status and icon.
	/// </summary>
	public void RunChallenge(int number, bool challenge_for_ads)
	{
		StatisticsManager.GetInstance().Report ("event_run_challenge");

		challenge = new Challenges().all[number];
		challengeForAds = challenge_for_ads;
		challenge.SetNumber(number);
		challenge.OnRun();

		challengeStatus.gameObject.SetActive(true);
		challengeStatus.color = new Color(challengeStatus.color.r, challengeStatus.color.g, challengeStatus.color.b, 1);

		challengeIcon.color = Color.white;
		challengeIcon.gameObject.SetActive(true);
		challengeIcon.sprite = GetChallengeIconSprite(challenge.GetIconID());

		scoreText.gameObject.SetActive(false);
		coinsPanel.gameObject.SetActive(false);

		UpdateChallengeStatus();

		GameData.GetInstance().OnPlayChallenge();
	}

	/// <summary>
	/// Maps an icon id to its sprite. A fresh table is built on every call.
	/// </summary>
	public Sprite GetChallengeIconSprite(ChallengeIconID icon_id)
	{
		Dictionary<ChallengeIconID, Sprite> dict = new Dictionary<ChallengeIconID, Sprite>()
		{
			{ChallengeIconID.stars, challengeIconStars},
			{ChallengeIconID.score, challengeIconScore},
			{ChallengeIconID.levels, challengeIconLevels},
			{ChallengeIconID.birds, challengeIconBirds},
			{ChallengeIconID.bottles, challengeIconBottles},
			{ChallengeIconID.doubleSaves, challengeIconDoubleSaves},
			{ChallengeIconID.trippleSaves, challengeIconTrippleSaves},
			{ChallengeIconID.quatroSaves, challengeIconQuatroSaves},
			{ChallengeIconID.ducks, challengeIconDucks},
			{ChallengeIconID.frogs, challengeIconFrogs}
		};

		if (!dict.ContainsKey(icon_id))
			Debug.LogWarning("no icon id for " + icon_id);

		return dict[icon_id];
	}

	/// <summary>
	/// Sends a game event to the active challenge unless a transition or outcome is in progress, or
	/// the challenge has already ended. The outcome handler runs before the challenge is marked
	/// complete or failed.
	/// </summary>
	public void ReportChallengeAction(ChallengeAction action, int data = 0)
	{
		if (gameplayState == GamePlayState.TRANSITION)
			return;

		if (gameplayState == GamePlayState.WAIT_LOSE_OR_WIN)
			return;

		if (challenge != null && !challenge.IsCompleted() && !challenge.IsFailed())
		{
			var res = challenge.ReportAction(action, data);

			if (res == ChallengeResult.complete)
			{
				CompleteChallenge();
				challenge.Complete();
			}
			else if (res == ChallengeResult.failed)
			{
				FailChallenge();
				challenge.Fail();
			}

			UpdateChallengeStatus();
		}
	}

	/// <summary>
	/// Updates the label only when the text differs. The first fill from an empty label does not
	/// count as progress.
	/// </summary>
	void UpdateChallengeStatus()
	{
		if (challenge != null && challengeStatus.text != challenge.GetProgressString())
		{
			if (challengeStatus.text != string.Empty)
				wasChallengeProgress = true;

			challengeStatus.text = challenge.GetProgressString();
		}
	}

	/// <summary>
	/// Enables the arrow counter UI and fully restores its alpha, which HideChallengeInterface may
	/// have faded to 0.
	/// </summary>
	public void LimitArrows(int arrows_limit)
	{
		arrowsLimit = arrows_limit;
		hasArrowsLimit = true;

		arrowsLimitText.gameObject.SetActive(true);
		arrowsLimitText.color = new Color(arrowsLimitText.color.r, arrowsLimitText.color.g, arrowsLimitText.color.b, 1);
		arrowsLimitText.text = arrowsLimit.ToString();

		arrowsLimitIcon.gameObject.SetActive(true);
		arrowsLimitIcon.color = Color.white;
	}

	/// <summary>
	/// Starts the countdown in whole seconds and shows the time label and icon at full alpha.
	/// </summary>
	public void LimitTime(int time_limit)
	{
		timeLimit = time_limit;
		hasTimeLimit = true;

		timeLimitText.gameObject.SetActive(true);
		timeLimitText.color = new Color(timeLimitText.color.r, timeLimitText.color.g, timeLimitText.color.b, 1);
		timeLimitText.text = GetTimeString(time_limit);

		timeLimitIcon.gameObject.SetActive(true);
		timeLimitIcon.color = Color.white;
	}

	public void ImmortalHangmans()
	{
		immortalHangmans = true;

		foreach (var hm in hangmans)
		{
			if (hm != null)
				hm.Immortal();
		}
	}

	public void FastDie()
	{
		fastDie = true;

		foreach (var hm in hangmans)
		{
			if (hm != null)
				hm.FastDie();
		}
	}

	/// <summary>
	/// Returns to plain endless play: drops the challenge, its limits and flags, and shows the
	/// score and coins again.
	/// </summary>
	void ResetChallengesData()
	{
		challenge = null;

		hasLevelCondition = false;
		
		hasArrowsLimit = false;
		hasTimeLimit = false;

		poisonedArrows = false;
		immortalHangmans = false;
		fastDie = false;

		arrowsLimitText.gameObject.SetActive(false);
		arrowsLimitIcon.gameObject.SetActive(false);

		timeLimitText.gameObject.SetActive(false);
		timeLimitIcon.gameObject.SetActive(false);

		challengeStatus.gameObject.SetActive(false);
		challengeIcon.gameObject.SetActive(false);

		scoreText.gameObject.SetActive(true);
		coinsPanel.gameObject.SetActive(true);
	}

	void HideChallengeInterface()
	{
		arrowsLimitText.DOFade(0, 0.3f);
		arrowsLimitIcon.DOFade(0, 0.3f);

		timeLimitText.DOFade(0, 0.3f);
		timeLimitIcon.DOFade(0, 0.3f);

		challengeStatus.DOFade(0, 0.3f);
		challengeIcon.DOFade(0, 0.3f);
	}

	public void PoisonedArrows()
	{
		poisonedArrows = true;
	}

	public bool IsPoisonedArrows()
	{
		return poisonedArrows;
	}

	/// <summary>
	/// Plays a sound and spawns 50 confetti papers around the level that fall, spin and fade out
	/// over 1.4 to 2.5 s. The papers go into the level's object list, so they are removed with the
	/// level.
	/// </summary>
	void ShowChallengeCompletedEffect()
	{
		DNSoundManager.GetInstance().PlaySound("challenge_completed", 0.2f);

		Color[] paperColors = {
			Utils.ToUnityColor(0xFAE449),
			Utils.ToUnityColor(0xF75F6F),
			Utils.ToUnityColor(0x00B7F7),
			Utils.ToUnityColor(0x0AE572),
			Utils.ToUnityColor(0xAF9BF5)
		};

		for (int i = 0; i < 50; ++i)
		{
			float flyTime = UnityEngine.Random.Range(1.4f, 2.5f);
			var paper = CreateResource("win_paper", layerHangmans).GetComponent<SpriteRenderer>();
			paper.color = paperColors[UnityEngine.Random.Range(0, paperColors.Length)];
			paper.transform.localScale = new Vector3(UnityEngine.Random.Range(0.4f, 0.85f), UnityEngine.Random.Range(0.4f, 0.85f)) * 0.8f;
			paper.transform.localPosition = new Vector3(UnityEngine.Random.Range(-500f, 500f), UnityEngine.Random.Range(-100f, 800f), -0.6f) + cameraOffset;
			paper.transform.DOLocalMoveY(paper.transform.localPosition.y - UnityEngine.Random.Range(200f, 600f), flyTime).SetEase(Ease.Linear);
			paper.transform.DORotate(new Vector3(0, 0, UnityEngine.Random.Range(-700f, 700f)), flyTime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
			paper.color = new Color(paper.color.r, paper.color.g, paper.color.b, 0);
			paper.DOFade(1, 0.5f).SetEase(Ease.Linear);
			paper.DOFade(0, 0.5f).SetEase(Ease.Linear).SetDelay(flyTime - 0.5f);
			objectsOnCurrentScene.Add(paper.gameObject);
		}

		var eff = CreateResource("challenge_completed", transform);
		eff.transform.localPosition = new Vector3(0, 0, -0.9f);

		if (!GameData.GetInstance().IsChallengeCompleted(challenge.GetNumber()))
		{
			var coins = CreateResource("coins_effect", transform);
			coins.transform.localPosition = new Vector3(0, 170f, -0.9f);

			GameData.GetInstance().AddCoins(20);
		}
	}

	void ShowChallengeFailedEffect()
	{
		DNSoundManager.GetInstance().PlaySound("challenge_failed", 0.15f);

		var eff = CreateResource("challenge_failed", transform);
		eff.transform.localPosition = new Vector3(0, 0, -0.9f);
		eff.transform.Find("text").GetComponent<Text>().text = DNStringManager.GetInstance().GetString(Strings.CHALLENGE_FAILED);
	}

	/// <summary>
	/// Compares the non-null objects tagged "coin" in the current level list with the number of
	/// coins collected so far.
	/// </summary>
	public bool IsAllStarsCollected()
	{
		int coins = 0;
		foreach (var obj in objectsOnCurrentScene)
		{
			if (obj != null && obj.tag == "coin")
				coins ++;
		}

		return coins == starsCollectedOnThisLevel;
	}

	/// <summary>
	/// Formats whole seconds as minutes-zero text. For example, 7 gives "0:07" and 42 gives "0:42".
	/// </summary>
	string GetTimeString(int time)
	{
		if (time < 10)
		{
			return "0:0" + time;
		}
		else
		{
			return "0:" + time;
		}
	}

	public static void SetChallengeInitType()
	{
		challengeInitType = true;
	}

	public static void SetEndlessInitType()
	{
		challengeInitType = false;
	}

	/// <summary>
	/// Rounds where (round + 1) is a multiple of frequency draw levels until the condition accepts
	/// one, as GetNextLevel does.
	/// </summary>
	public void NeedSpecialLevels(int frequency, LevelCondition condition)
	{
		levelConditionFrequency = frequency;
		levelCondition = condition;
		hasLevelCondition = true;
	}

	/// <summary>
	/// With no arrows left in normal play, the run continues while any moving arrow can still save
	/// a hangman. Otherwise the challenge is told the arrows ran out.
	/// </summary>
	public void CheckOutOfArrows()
	{
		if (arrowsLimit == 0 && gameplayState == GamePlayState.NORMAL)
		{
			foreach (var a in arrows)
			{
				if (a != null && a.body.velocity != Vector2.zero)
				{
					if (!a.WillNotSave()) // if out of arrows will save any hangman - then dont lose
						return;
				}
			}

			ReportChallengeAction(ChallengeAction.outOfArrows);
		}
	}

	/// <summary>
	/// The Android back button opens the pause screen, the same as the pause button.
	/// </summary>
	public override void OnAndroidBackTouch()
	{
		OnPauseTouch();
	}
}
