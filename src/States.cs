/*
 * Resource paths of the state prefabs, passed to DNStateManager wherever a state is pushed or
 * changed to by path, for example PushState(States.SHOP_STATE).
 */
using UnityEngine;

class States
{
	public const string PLAY_STATE = "prefabs/states/playstate";
	public const string MAIN_MENU_STATE = "prefabs/states/mainmenustate";
	public const string OPTIONS_STATE = "prefabs/states/optionsstate";
	public const string SHOP_STATE = "prefabs/states/shopstate";
	public const string COINS_SHOP_STATE = "prefabs/states/coinsshopstate";
	public const string LOSE_STATE = "prefabs/states/losestate";
	public const string CREDITS_STATE = "prefabs/states/creditsstate";
	public const string PAUSE_STATE = "prefabs/states/pausestate";
	public const string GIFT_STATE = "prefabs/states/giftstate";
	public const string CONTINUE_FOR_ADS_STATE = "prefabs/states/continueforadsstate";
	public const string UNLOCK_NEW_SKIN_STATE = "prefabs/states/unlocknewskinstate";
	public const string QUIT_STATE = "prefabs/states/quitstate";
	public const string RATE_STATE = "prefabs/states/ratestate";
	public const string TUTORIAL_ANIMATION_STATE = "prefabs/states/tutorialanimationstate";
	public const string SELECT_CHALLENGE_STATE = "prefabs/states/selectchallengestate";
	public const string CHALLENGE_DESCRIPTION_STATE = "prefabs/states/challengedescriptionstate";
	public const string SKINS_STATE = "prefabs/states/skinsstate";
	/// <summary>
	/// COINS_STATE holds the same path as SKINS_STATE, so pushing either one loads the same prefab.
	/// </summary>
	public const string COINS_STATE = "prefabs/states/skinsstate";
	public const string UPGRADES_STATE = "prefabs/states/upgradesstate";
}
