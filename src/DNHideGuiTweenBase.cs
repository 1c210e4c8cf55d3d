using UnityEngine;

/// <summary>
/// Run by DNGameState.RunHideGuiTweens on every object of the state.
/// </summary>
public abstract class DNHideGuiTweenBase : MonoBehaviour
{
    public abstract void Run();
}
