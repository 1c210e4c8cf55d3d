using UnityEngine;

/// <summary>
/// A marker: PlayState.TryFlipTransformX leaves the scale and rotation of objects carrying it
/// unmirrored.
/// </summary>
public class ScaleProtector : MonoBehaviour {
}
