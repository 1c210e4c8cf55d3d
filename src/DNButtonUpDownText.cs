using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// DNButtonUpDownIcon with a text label.
/// </summary>
public class DNButtonUpDownText : DNButtonUpDownIcon
{
    public Text text;
}
