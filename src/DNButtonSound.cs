using UnityEngine;

/// <summary>
/// Toggles the sound by itself; the icon shows whether the sound is on.
/// DNSoundManager.SetSoundEnabled also saves the setting in GameData.
/// </summary>
public class DNButtonSound : DNButtonUpDownIcon
{
    public Sprite iconOn;
    public Sprite iconOff;

    public override void Init()
    {
        base.Init();
        callback = OnSoundTouch;
        UpdateIcon();
    }

    void OnSoundTouch()
    {
        DNSoundManager.GetInstance().SetSoundEnabled(!DNSoundManager.GetInstance().IsSoundEnabled());
        UpdateIcon();
    }

    void UpdateIcon()
    {
        icon.sprite = DNSoundManager.GetInstance().IsSoundEnabled() ? iconOn : iconOff;
    }
}
