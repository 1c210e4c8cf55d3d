using System.Collections.Generic;
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public static class Utils
{
    /// <summary>
    /// Instantiates a prefab from Resources under the given state, or under the top state when none
    /// is given.
    /// </summary>
    public static GameObject CreateResource(string name, DNGameState state = null)
    {
        GameObject obj = Object.Instantiate(Resources.Load(name)) as GameObject;
        PlaceInState(obj.transform, state);
        return obj;
    }

    /// <summary>
    /// A new object showing the sprite loaded from Resources, placed as CreateResource places it.
    /// </summary>
    public static SpriteRenderer CreateSprite(string name, DNGameState state = null)
    {
        GameObject obj = new GameObject(name);
        SpriteRenderer sprite = obj.AddComponent<SpriteRenderer>();
        sprite.sprite = Resources.Load<Sprite>(name);
        PlaceInState(obj.transform, state);
        return sprite;
    }

    static void PlaceInState(Transform trans, DNGameState state)
    {
        if (state == null)
        {
            state = DNStateManager.GetInstance().GetTopState();
        }
        trans.SetParent(state.transform);
    }

    /// <summary>
    /// Puts the object on the plane of the top state's canvas, which lies one unit nearer than the
    /// state below it (see DNStateManager.InitGui).
    /// </summary>
    public static void InitZ(Transform trans)
    {
        trans.position = new Vector3(trans.position.x, trans.position.y, DNStateManager.GetInstance().GetTopStateZ() - 1f);
    }

    public static T AnyOf<T>(List<T> list)
    {
        return list[Random.Range(0, list.Count)];
    }

    /// <summary>
    /// 0xRRGGBB to an opaque color.
    /// </summary>
    public static Color ToUnityColor(int rgb)
    {
        return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
    }

    public static float RadToGrad(float rad)
    {
        return rad * 180f / Mathf.PI;
    }

    /// <summary>
    /// Replaces the scheduled notifications with one for the moment the next gift is ready, if it
    /// is not ready yet.
    /// </summary>
    public static void CheckSheduleLocalNotifications()
    {
        NotificationManager.CancelAll();

        System.TimeSpan gift_time = GameData.GetInstance().GetGiftTime();
        if (gift_time.TotalSeconds > 0)
        {
            NotificationManager.SendWithAppIcon(gift_time, DNStringManager.GetInstance().GetString(Strings.FREE_GIFT),
                DNStringManager.GetInstance().GetString(Strings.LOCAL_NOTIFICATION), Color.white, NotificationIcon.Bell);
        }
    }
}
