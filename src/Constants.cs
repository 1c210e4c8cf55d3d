using UnityEngine;

/// <summary>
/// Screen values are set by DNStateManager.InitCameras; the rest are fixed.
/// </summary>
public static class Constants
{
    public const bool DEBUG_MODE = false;

    public const string FLURRY_IOS = "YOUR_IOS_FLURRY_API_KEY";
    public const string FLURRY_ANDROID = "YOUR_ANDROID_FLURRY_API_KEY";

    public static float SCREEN_HEIGHT;
    public static float ASPECT_RATIO;
    public static float VERT_SCROLL_TRANSITION_VALUE;
    public static float H_DIFF;
    public static bool LONG_DEVICE;
    public static int SHARE_IMAGE_HEIGHT;

    public static readonly Vector3 OFFSET_RIGHT = new Vector3(1500f, 0f, 0f);
    public static readonly Vector3 OFFSET_LEFT = new Vector3(-1500f, 0f, 0f);

    // Far outside the 1000 x SCREEN_HEIGHT touch area, so it marks "no touch".
    public static readonly Vector2 OUT_OF_BOUNDS_POS = new Vector2(-100000f, -100000f);
}
