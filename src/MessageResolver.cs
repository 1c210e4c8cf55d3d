using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Offers on the lose screen, one tappable line each: the free gift and a new skin. The lines are
/// GUI objects of LoseState, so LoseState.InitData must have set its instance first.
/// </summary>
public class MessageResolver : EmptyUpdatable
{
    public enum Event
    {
        changeGold,
        giftTaken
    }

    Transform linesTransform;
    DNButtonUpDownText giftLine;
    DNButtonUpDownText skinLine;
    List<DNButtonUpDownText> lines = new List<DNButtonUpDownText>();

    public void SetTransform(Transform trans)
    {
        linesTransform = trans;
    }

    /// <summary>
    /// Adds a line for each offer that applies and is not shown yet. Showing the gift line counts as
    /// showing the gift (GameData.OnShowGift).
    /// </summary>
    public void ResolveMessages()
    {
        if (giftLine == null && GameData.GetInstance().NeedShowGift())
        {
            GameData.GetInstance().OnShowGift();
            giftLine = CreateLine(Strings.FREE_GIFT, "message_gift");
        }

        if (skinLine == null && GameData.GetInstance().GetCoins() >= 200 && GameData.GetInstance().HasLockedSkins())
        {
            skinLine = CreateLine(Strings.UNLOCK_NEW_SKIN, "message_skin");
        }

        ArmLines(true);
    }

    DNButtonUpDownText CreateLine(string text_id, string icon_name)
    {
        LoseState state = LoseState.GetInstance();
        DNButtonUpDownText line = state.CreateResource("message_line", linesTransform).GetComponent<DNButtonUpDownText>();
        line.text.text = DNStringManager.GetInstance().GetString(text_id);
        line.icon.sprite = Resources.Load<Sprite>(icon_name);
        state.AddGameObject(line);
        state.AddGuiObject(line);
        lines.Add(line);
        PlaceLines();
        line.RunShowWithAlphaAnim();
        return line;
    }

    /// <summary>
    /// Lines stack downwards from y = -200 of the lose screen's container, in the order shown.
    /// </summary>
    void PlaceLines()
    {
        for (int i = 0; i < lines.Count; i++)
        {
            lines[i].transform.localPosition = new Vector3(0, -200 - i * 170, 0);
        }
    }

    /// <summary>
    /// Every tap leaves the lose screen, so all lines go quiet until the screen comes back.
    /// </summary>
    void ArmLines(bool armed)
    {
        if (giftLine != null)
        {
            giftLine.SetHandler(armed ? (System.Action)OnGiftTouch : null);
        }
        if (skinLine != null)
        {
            skinLine.SetHandler(armed ? (System.Action)OnSkinTouch : null);
        }
    }

    void OnGiftTouch()
    {
        ArmLines(false);
        int value = GameData.GetInstance().GetGiftValue();
        GameData.GetInstance().OnGiveGift();
        LoseState.GetInstance().GoGiftState(value, Event.giftTaken);
    }

    void OnSkinTouch()
    {
        ArmLines(false);
        LoseState.GetInstance().GoUnlockNewSkin();
    }

    /// <summary>
    /// Checks the offers again, e.g. after a gift the coins may now buy a skin.
    /// </summary>
    public void SendMessage(Event e)
    {
        ResolveMessages();
    }

    /// <summary>
    /// The lines on screen react: after giftTaken the gift line goes.
    /// </summary>
    public void SendMessageToShowedMessages(Event e)
    {
        if (e == Event.giftTaken && giftLine != null)
        {
            lines.Remove(giftLine);
            giftLine.KillObject();
            giftLine = null;
            PlaceLines();
        }
        ArmLines(true);
    }

    public void HideAllLines()
    {
        foreach (DNButtonUpDownText line in lines)
        {
            line.RunHideWithAlphaAnim();
        }
    }
}
