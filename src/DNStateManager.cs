/*
 * Drives the game through a stack of DNGameState screens. Start sets up the cameras, services,
 * saved data and sound, then pushes the preloader. Each Update converts the pointer into a
 * 1000-unit-wide space centred on the origin and sends presses, moves and releases to the top
 * state only. It then clears the per-frame sound list, updates the top state and runs
 * ForceUpdateLogic on every state. Pushing notifies the previous top state and parents the new
 * state under its own root inside a shared "all_states" object; popping cleans up the top state
 * and notifies the one below.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class DNStateManager : MonoBehaviour
{
	/// <summary>
	/// Set in Start, so GetInstance returns null until this component's Start has run.
	/// </summary>
	static private DNStateManager g_instance = null;

	public Camera camera2D;

	GameObject statesGameObject;

	List<DNGameState> states = new List<DNGameState>();

	/// <summary>
	/// Multiplies every delta passed to the states; holding the A key sets it to 0.2.
	/// </summary>
	float timeScale = 1.0f;

	float cacheRewardTime;
	bool needRewardCache = true;

	static public DNStateManager GetInstance()
	{
		return g_instance;
	}

	public DNGameState GetTopState()
	{
		if (states.Count == 0)
		{
			return null;
		}

		return states[states.Count - 1];
	}

	void Start()
	{
		g_instance = this;

		statesGameObject = new GameObject();
		statesGameObject.name = "all_states";

		InitCameras();
		InitAPIs();

		if (!Constants.DEBUG_MODE)
		{
			Destroy(GameObject.Find("Reporter"));
		}
		GameData.GetInstance().Load();
		Balance.Init();
		DNSoundManager.GetInstance().SetSoundEnabled(GameData.GetInstance().IsSoundOn());
		
		PushState<PreloaderState>();

		Strings.PrintAllStrings();
	}

	void InitCameras()
	{
		camera2D = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		// Game space is 1000 units wide and its height follows the aspect ratio. Example: a
		// 1080×1920 screen gives a ratio of 1.778, a screen height of 1777.8, an orthographic size
		// of 888.9 and an H_DIFF of 222.4 against a height of 1333.
		Constants.ASPECT_RATIO = (float)Screen.height/Screen.width;
		camera2D.orthographicSize = 1000f*Constants.ASPECT_RATIO*0.5f;
		Constants.SCREEN_HEIGHT = 1000f*Constants.ASPECT_RATIO;
		Constants.VERT_SCROLL_TRANSITION_VALUE = Constants.SCREEN_HEIGHT*1.5f;
		Constants.H_DIFF = (Constants.SCREEN_HEIGHT - 1333f)*0.5f;
		Constants.LONG_DEVICE = Constants.ASPECT_RATIO >= 1.5f;
		Constants.SHARE_IMAGE_HEIGHT = (int)(512f*Constants.ASPECT_RATIO);
		Camera cam1 = GameObject.FindGameObjectWithTag("objects_camera").GetComponent<Camera>();
		cam1.orthographicSize = camera2D.orthographicSize;
		Camera cam2 = GameObject.FindGameObjectWithTag("background_camera").GetComponent<Camera>();
		cam2.orthographicSize = camera2D.orthographicSize;
	}

	void InitAPIs()
	{
		DOTween.Init();
		DNStringManager.GetInstance().SelectLanguage();
		NativeShare.GetInstance().Init();

		try
		{
		KHD.FlurryAnalytics.Instance.StartSession(Constants.FLURRY_IOS, Constants.FLURRY_ANDROID, true);
		}
		catch (System.Exception)
		{
			Debug.Log("Flurry error");
		}
	}

	void Update()
	{

		if (needRewardCache)
		{
			cacheRewardTime += Time.deltaTime;
			if (cacheRewardTime > 10.0f)
			{
				AdsManger.GetInstance().CacheRewardedVideo();
				needRewardCache = false;
			}
		}

		// Pixels are scaled to game units, then shifted so (0,0) is the screen centre. Example: on
		// a 1080×1920 screen, pixel (540, 960) maps to (500, 888.9) and then to (0, 0). When any
		// touch is present, the first touch replaces the mouse position.
		Vector2 mouse = new Vector3((1000f/Screen.width)*Input.mousePosition.x,(Constants.SCREEN_HEIGHT/Screen.height)*Input.mousePosition.y,0);
		
		if (Input.touchCount>0)
		{
			mouse = new Vector3((1000f/Screen.width)*Input.GetTouch(0).position.x,(Constants.SCREEN_HEIGHT/Screen.height)*Input.GetTouch(0).position.y,0);
		}
		mouse-=new Vector2(500f,Constants.SCREEN_HEIGHT/2f);


		if (Input.GetMouseButtonDown(0))
		{
			OnMouseDown(mouse);
		}

		if (Input.GetMouseButtonUp(0))
		{
			OnMouseUp(mouse);
		}

		if (Input.GetMouseButton(0))
		{
			// A move is sent only while the button is held and the pointer actually moved this
			// frame.
			if((Input.GetAxis("Mouse X")!=0)||(Input.GetAxis("Mouse Y")!=0))
			{
				OnMouseMove(mouse);
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (states.Count != 0)
			{
				GetTopState().OnAndroidBackTouch();
			}
		}

		if (Input.GetKeyDown(KeyCode.A))
		{
			timeScale = 0.2f;
		}

		if (Input.GetKeyUp(KeyCode.A))
		{
			timeScale = 1f;
		}

		DNSoundManager.GetInstance().UpdateSoundsData();

		if (states.Count != 0)
		{
			GetTopState().UpdateLogic(Time.deltaTime*timeScale);
		}

		// Every stacked state gets ForceUpdateLogic, but only the top state gets UpdateLogic and
		// LateUpdateLogic.
		for (int i = 0; i < states.Count; ++i)
		{
			states[i].ForceUpdateLogic(Time.deltaTime*timeScale);
		}
		
	}

	public float GetGlobalTimeScale()
	{
		return timeScale;
	}
	
	void LateUpdate()
	{
		if (states.Count != 0)
		{
			GetTopState().LateUpdateLogic(Time.deltaTime*timeScale);
		}

	}

	public DNGameState ChangeState(string asset_name)
	{
		
		// Pops until the stack is empty, so each current state gets Cleanup and Clear before the
		// new one is pushed.
		while(states.Count > 0)
		{
			PopState();
		}
		
		return PushState(asset_name);
	}

	public DNGameState PushState(string asset_name)
	{
		
		DNGameState state = GetTopState();
		if (state)
		{
			state.OnPushStateOver();
		}
		
		GameObject obj = Instantiate(Resources.Load(asset_name), Vector3.zero, Quaternion.identity) as GameObject;
		if (!obj)
		{
			Debug.Log("can't create state " + asset_name);
		}
		
		DNGameState result_state = obj.GetComponent<DNGameState>();
		
		states.Add(result_state);
		
		// Order matters: the root and parenting come first, then InitGui registers GUI objects and
		// runs show tweens, and Init runs last so it sees the registered GUI.
		result_state.CreateRoot();
		result_state.GetRoot().transform.parent = statesGameObject.transform;
		result_state.transform.SetParent(result_state.GetRoot().transform);
		InitGui(result_state);
		result_state.Init();
		
		return result_state;
	}
	
	
	public T  PushState<T>() where T : DNGameState
	{
		
		DNGameState state = GetTopState();
		if (state)
		{
			state.OnPushStateOver();
		}
		
		GameObject obj = new GameObject();
		T ret_state = obj.AddComponent<T>();
		
		states.Add(ret_state);
		
		ret_state.CreateRoot();
		ret_state.GetRoot().transform.parent = statesGameObject.transform;
		// In this overload Init runs before the state's object is moved under its root, and no GUI
		// objects are collected.
		ret_state.Init();

		ret_state.transform.SetParent(ret_state.GetRoot().transform);
		return ret_state;
	}

	void InitGui(DNGameState state)
	{
		Canvas canvas = state.GetComponent<Canvas>();
		if (canvas)
		{
			canvas.worldCamera = camera2D;
			// The new state is already in the list, so one state gives a plane distance of 19 and
			// a second gives 18; deeper states sit nearer the camera.
			canvas.planeDistance = 10f + GetTopStateZ() - 1f;
			CollectAllGuiObjects(state.transform,state);
			RunAllShowTweens(state.transform);
		}
	}

	void CollectAllGuiObjects(Transform transform, DNGameState state)
	{
		if (transform.childCount > 0)
		{
			foreach (Transform t in transform)
			{
				
				DNGuiObject obj = t.GetComponent<DNGuiObject>();
				
				if (obj != null)
				{
					// Each GUI object is both ticked as an updatable and given pointer events;
					// depth-first order becomes its hit-test priority.
					state.AddGameObject(obj);
					state.AddGuiObject(obj);
				}
				CollectAllGuiObjects(t.transform,state);
			}
		}
	}

	void RunAllShowTweens(Transform transform)
	{
		if (transform.childCount > 0)
		{
			foreach (Transform t in transform)
			{
				
				DNShowGuiTweenBase[] tweens = t.GetComponents<DNShowGuiTweenBase>();
				foreach (DNShowGuiTweenBase tween in tweens)
				{
					tween.Run();
				}
				RunAllShowTweens(t.transform);
			}
		}
	}


	public void PopState()
	{
		if (states.Count == 0)
		{
			return;
		}
		
		// Cleanup runs before Clear destroys the state's objects, and the state is removed from
		// the list only afterwards so OnPopStateOver reaches the new top.
		GetTopState().Cleanup();
		
		GetTopState().Clear();
		
		states.RemoveAt(states.Count - 1);
		
		DNGameState state = GetTopState();
		if (state)
		{
			state.OnPopStateOver();
		}
	}

	void OnMouseDown(Vector2 pos)
	{
		if (states.Count == 0)
		{
			return;
		}
		
		GetTopState().OnMouseDown(pos);
	}

	void OnMouseMove(Vector2 pos)
	{
		if (states.Count == 0)
		{
			return;
		}
		
		GetTopState().OnMouseMove(pos);	
	}

	void OnMouseUp(Vector2 pos)
	{
		if (states.Count == 0)
		{
			return;
		}
		
		GetTopState().OnMouseUp(pos);
	}


	public void OnPause()
	{
		if (states.Count == 0)
		{
			return;
		}
		
		states[states.Count - 1].OnPause();
	}

	public void OnResume()
	{
		if (states.Count == 0)
		{
			return;
		}
		
		states[states.Count - 1].OnResume();
	}

	public void OnFocus()
	{
		if (states.Count != 0)
		{
			states[states.Count - 1].OnFocus();
		}
	}

	public void OnLostFocus()
	{
		// Game data is saved whenever the application loses focus, before the top state is
		// notified.
		GameData.GetInstance().Save();
		if (states.Count != 0)
		{
			states[states.Count - 1].OnLostFocus();
		}
	}

	void OnApplicationFocus(bool focused)
	{
		if (focused)
		{
			OnFocus();
		}
		else
		{
			OnLostFocus();
		}
	}

	void Awake()
	{
		Application.targetFrameRate = 60;
  	}

	public float GetTopStateZ()
	{
		// Example: three states give 8, and each extra state lowers the value by one.
		return 10 - (states.Count-1)*1f;
	}

	public int GetStatesCount()
	{
		return states.Count;
	}

}
