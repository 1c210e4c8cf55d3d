using UnityEngine;

/// <summary>
/// Run by DNStateManager on every object of a state pushed from a prefab.
/// </summary>
public abstract class DNShowGuiTweenBase : MonoBehaviour
{
    public abstract void Run();
}
