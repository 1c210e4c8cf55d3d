using UnityEngine;

/// <summary>
/// The challenge list: a button per challenge, four in a row, easiest first. A tap opens the
/// challenge's description; back slides the main menu in again, as in OptionsState.
/// </summary>
public class SelectChallengeState : DNGameState {
    public DNButtonUpDownIcon buttonBack;
    public GameObject buttons;

    public override void Init()
    {
        buttonBack.SetHandler(OnBackTouch);

        var all = new Challenges().all;
        for (int i = 0; i < all.Length; ++i)
        {
            var button = CreateResource("challenge_button", buttons.transform).GetComponent<DNButtonChallenge>();
            // 220 apart, so the 180-wide buttons leave a gap between them.
            button.transform.localPosition = new Vector3(-330f + (i % 4) * 220f, 440f - (i / 4) * 220f, 0);
            button.icon.GetComponent<SpriteRenderer>().sprite = PlayState.GetInstance().GetChallengeIconSprite(all[i].GetIconID());

            int number = i;
            button.SetHandler(() => OnChallengeTouch(number));
            // The buttons are made after DNStateManager collected the prefab's GUI objects.
            AddGameObject(button);
            AddGuiObject(button);

            if (GameData.GetInstance().IsChallengeCompleted(i))
                button.SetCompleted();
            if (GameData.GetInstance().IsChallengeLocked(i))
                button.SetLocked();
        }
    }

    void OnChallengeTouch(int number)
    {
        (DNStateManager.GetInstance().PushState(States.CHALLENGE_DESCRIPTION_STATE) as ChallengeDescriptionState).SetData(number);
    }

    void OnBackTouch()
    {
        MainMenuState.GetInstance().ScrollBack();
        RunHideGuiTweens();
        AddGameObject(new DNTimer(DNStateManager.GetInstance().PopState, 0.8f));
    }

    public override void OnAndroidBackTouch()
    {
        OnBackTouch();
    }
}
