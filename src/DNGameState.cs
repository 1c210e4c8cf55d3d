/*
 * Base for a screen on the state stack. It owns a root object, a list of updatable objects that
 * are ticked each frame, and a list of GUI objects that receive pointer events in the order they
 * were added. For states loaded from a prefab with a Canvas, DNStateManager creates the root,
 * registers GUI objects through AddGameObject and AddGuiObject, then calls Init. After that it
 * forwards input and the update ticks to the state. DisableAllButtons blocks all pointer handling,
 * and RunHideGuiTweens sets it while the hide animations play.
 */
using System.Collections.Generic;
using UnityEngine;

public class DNGameState : MonoBehaviour
{
    /// <summary>
    /// Scaled seconds accumulated in UpdateLogic, which DNStateManager calls only on the top state;
    /// DNSwipableGameState stamps its touch samples with this value.
    /// </summary>
    protected float liveTime;
    /// <summary>
    /// Accumulated in ForceUpdateLogic, which DNStateManager runs for every state on the stack each
    /// frame.
    /// </summary>
    protected float forceLiveTime;

    public SpriteRenderer modal;

    protected GameObject root;
    List<IUpdatable> gameObjects = new List<IUpdatable>();
    List<DNGuiObject> gui = new List<DNGuiObject>();
    /// <summary>
    /// When true, the three pointer handlers ignore input entirely, including the outside-modal
    /// check.
    /// </summary>
    bool allButtonsDisabled;

    protected void DisableAllButtons()
    {
        allButtonsDisabled = true;
    }
    protected void EnableAllButtons()
    {
        allButtonsDisabled = false;
    }


    public virtual void Init()
    {

    }

    void RunHideGuiTweens(Transform transform)
    {
        // Depth-first walk that runs every hide tween on each descendant, but not on the starting
        // transform itself.
        if (transform.childCount > 0)
        {
            foreach (Transform t in transform)
            {
                
                DNHideGuiTweenBase[] tweens = t.GetComponents<DNHideGuiTweenBase>();
                foreach (DNHideGuiTweenBase tween in tweens)
                {
                    tween.Run();
                }
                RunHideGuiTweens(t.transform);
            }
        }
    }
    protected void RunHideGuiTweens()
    {
        DisableAllButtons();

        // Hide tweens run only when this object has a Canvas, but buttons are disabled either way.
        Canvas canvas = gameObject.GetComponent<Canvas>();
        if (canvas)
        {
            RunHideGuiTweens(transform);
        }
    }

    public void CreateRoot()
    {
        root = new GameObject();
        root.name = GetType().Name;
    }

    public GameObject GetRoot()
    {
        return root;
    }



    public virtual void Clear()
    {
        GameObject.Destroy(root);
        // The root is destroyed first; after a push this component's object is parented under
        // root, so it goes with it.
        GameObject.Destroy(this);
    }

    public virtual bool OnMouseDown(Vector2 pos)
    {
        if (!allButtonsDisabled)
        {
            // The first GUI object that reports a hit consumes the press, so the order of
            // AddGuiObject calls sets the priority.
            foreach (DNGuiObject obj in gui)
            {
                if (obj != null)
                {
                    if (obj.OnMouseDown(pos) == true)
                    {
                        return true;
                    }
                }
            }
            if (modal)
            {
                // Uses the modal's own z so only x and y decide the bounds test; a press outside
                // the modal that no GUI object took counts as an outside touch.
                if (!modal.bounds.Contains(new Vector3(pos.x, pos.y, modal.transform.position.z)))
                {
                    OnOutsideModalTouch();
                }
            }
        }

        return false;
    }

    protected virtual void OnOutsideModalTouch()
    {
        // By default an outside-modal touch behaves like the back key.
        OnAndroidBackTouch();
    }

    public virtual void OnMouseMove(Vector2 pos)
    {
        if (!allButtonsDisabled)
        {
            foreach (DNGuiObject obj in gui)
            {
                if (obj != null)
                {
                    if (obj.OnMouseMove(pos) == true)
                    {
                        break;
                    }
                }
            }
        }
    }

    public virtual bool OnMouseUp(Vector2 pos)
    {
        if (!allButtonsDisabled)
        {
            foreach (DNGuiObject obj in gui)
            {
                if (obj != null)
                {
                    if (obj.OnMouseUp(pos) == true)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public void AddGuiObject(DNGuiObject gui_object)
    {
        gui.Add(gui_object);
    }

    public virtual void LateUpdateLogic(float dt)
    {

        for (int i = 0; i < gameObjects.Count; i++)
        {
            if (gameObjects[i] != null)
            {
                gameObjects[i].LateUpdateLogic(dt);
            }
        }

    }

    public virtual void UpdateLogic(float dt)
    {

        liveTime += dt;

        for (int i = 0; i < gameObjects.Count; i++)
        {

            IUpdatable obj = gameObjects[i];

            // RemoveAt shifts later items down, so --i revisits the same index; null entries are
            // pruned here, while LateUpdateLogic only skips them.
            if (obj == null)
            {
                gameObjects.RemoveAt(i);
                --i;
                continue;
            }

            obj.UpdateLogic(dt);

            // Death is checked right after the object's own update, so OnDead runs in the same
            // tick the object died.
            if (obj.IsDead())
            {
                obj.OnDead();
                gameObjects.RemoveAt(i);
                --i;
                continue;
            }
        }
    }

    public virtual void ForceUpdateLogic(float dt)
    {

        forceLiveTime += dt;

        for (int i = 0; i < gameObjects.Count; i++)
        {

            IUpdatable obj = gameObjects[i];

            if (obj == null)
            {
                gameObjects.RemoveAt(i);
                --i;
                continue;
            }

            obj.ForceUpdate(dt);

            if (obj.IsDead())
            {
                obj.OnDead();
                gameObjects.RemoveAt(i);
                --i;
                continue;
            }
        }
    }


    /// <summary>
    /// Init runs as soon as the object is added, before its first UpdateLogic.
    /// </summary>
    public void AddGameObject(IUpdatable obj)
    {
        gameObjects.Add(obj);
        obj.Init();
    }

    public virtual void OnPause()
    {

    }

    public virtual void OnResume()
    {

    }

    public virtual void OnAndroidBackTouch()
    {

    }

    public virtual void OnLostFocus()
    {

    }

    public virtual void OnFocus()
    {

    }

    public virtual void OnPushStateOver()
    {

    }

    public virtual void OnPopStateOver()
    {

    }

    protected void SetHandler(string gui_obj_name, System.Action action)
    {
        // Transform.Find takes a name or slash-separated path relative to this object.
        Transform trans = transform.Find(gui_obj_name);
        if (trans)
        {
            DNGuiObject gui_object = trans.GetComponent<DNGuiObject>();

            if (gui_object)
            {
                gui_object.SetHandler(action);
            }
            else
            {
                Debug.LogWarning("Gui object has no DNGuiObject script component.");
            }
        }
        else
        {
            Debug.LogWarning("Can't find gui object with name: +\"" + gui_obj_name + "\"");
        }
    }

    public virtual void Cleanup()
    {
    }

    public GameObject CreateResource(string name)
    {
        return Utils.CreateResource(name, this);
    }



    public GameObject CreateResource(string name, Transform trans)
    {
        GameObject obj = Utils.CreateResource(name, this);
        obj.transform.SetParent(trans);
        return obj;
    }



    public SpriteRenderer CreateSprite(string name)
    {
        return Utils.CreateSprite(name, this);
    }

    public SpriteRenderer CreateSprite(string name, Transform trans)
    {
        SpriteRenderer obj = CreateSprite(name);
        obj.transform.SetParent(trans);
        return obj;
    }

}
