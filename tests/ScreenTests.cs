/*
 * Boots the game in different ways and checks the scene state, tutorial step, banners, saved state
 * files and player fields that follow. The cases are the first launch, a return after time away,
 * per-second income and saving, pause and quit, debug keys, reset, tabs, popups and the full
 * tutorial. Return builds a later launch: it starts, skips the tutorial, sets LaunchCount, quits,
 * moves the saved end time two hours back, then starts again with false. Banner reads a private
 * banner id from BaseSceneManager by reflection and asks the ads plugin whether it is visible.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using STATE = BaseSceneManager.STATE;

public class ScreenTests
{
	/// <summary>
	/// GetField looks up the private instance field named by field, and its value is cast to int.
	/// If no field has that name, GetField returns null and the GetValue call throws.
	/// </summary>
	static bool Banner(string field) => IMobileSdkAdsUnityPlugin.IsVisible((int)typeof(BaseSceneManager)
		.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SingletonMonoBehaviour<BaseSceneManager>.Instance));

	/// <summary>A later launch after leaving the game two hours ago, run for seconds.</summary>
	static void Return(int launch_count, float seconds = 1.5f)
	{
		// seconds is how long the second start runs. At 0.1, the player can leave the title before
		// the welcome popup shows.
		Boot.Start();
		Engine.Tap("SkipTutorial");
		Boot.P.LaunchCount = launch_count;
		Engine.Quit();
		// The end time is written after Quit, so it replaces the one saved while quitting.
		StateFileManager.Instance.SaveEndTime(DateTime.Now.AddHours(-2));
		Boot.Start(false, seconds);
	}

	[Fact]
	public void FirstLaunchResetsStateFromTheTablesAndShowsTheStory()
	{
		// A first launch lands in OTHER with the story and T1, and neither banner shows. State is
		// rebuilt from the tables: only chara 0 has limit 1, there are 107 products, boss id is 1
		// and raid boss id is -1.
		Boot.Start();
		Assert.Equal(STATE.OTHER, Boot.State);
		Assert.True(Boot.Shown("Story"));
		Assert.Equal(TutorialState.State.T1, Boot.Tutorial.state);
		Assert.False(Banner("bannerFootId"));
		Assert.False(Banner("bannerIconId"));
		CharaState[] chara = StateFileManager.Instance.LoadCharaState();
		Assert.Equal(1, chara[0].limit);
		Assert.Equal(0, chara[1].limit);
		Assert.Equal(107, StateFileManager.Instance.LoadProductState().Length);
		Assert.Equal(1, StateFileManager.Instance.LoadBossState().id);
		Assert.Equal(-1, StateFileManager.Instance.LoadRaidBossState().id);
		Assert.True(Boot.P.attack.IsEqual(chara[0].calculated));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LaterLaunchLoadsStateAndPaysTheTimeAwayCappedAtContinueMinutes()
	{
		Return(4);
		Assert.Equal(STATE.TITLE, Boot.State);
		Assert.True(Boot.Shown("TitleManager"));
		Assert.Equal(TutorialState.State.END, Boot.Tutorial.state);
		// Two hours away pays only 30 minutes: attack times 30 * 60 seconds, so an attack of 10
		// shows 18000. A launch count of 4 becomes 5, and the review popup shows.
		BigInt earned = new BigInt(Boot.P.attack);
		earned.Mul(30 * 60);
		Assert.Equal(earned.GetStr(false, false), Boot.Text("EarnedMoney"));
		Assert.Equal("30分", Boot.Text("ContinueTime"));
		Assert.True(Boot.P.money.IsGreaterEqual(earned));
		Assert.True(Boot.Shown("ReviewPop"));
		Assert.Equal(5, Boot.P.LaunchCount);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TimeAwayIsPaidOnTheTitleWhenItWasLeftAtOnce()
	{
		// After leaving the title at once, the welcome popup is held back and appears the next
		// time TITLE is entered.
		Return(0, 0.1f);
		Boot.Tap("tab_farm");
		Assert.Equal(STATE.FARM, Boot.State);
		Boot.Go(STATE.TITLE);
		Assert.True(Boot.Shown("WelcomePop"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ReturnsBeforeTheFifthAskForNoReview()
	{
		// A launch count of 0 becomes 1 with the welcome popup but without the review popup, which
		// needs a count of 4.
		Return(0);
		Assert.True(Boot.Shown("WelcomePop"));
		Assert.False(Boot.Shown("ReviewPop"));
		Assert.Equal(1, Boot.P.LaunchCount);
	}

	[Fact]
	public void IncomeGrowsEachSecondIsSavedAndRecordedByDay()
	{
		Boot.Title();
		Boot.Tap("TitleManager");
		// One second of frames must add at least attack to money. The saved money must not be
		// below the start, and today must be a key of daily.
		BigInt before = new BigInt(Boot.P.money);
		Engine.Run(1);
		BigInt grown = new BigInt(Boot.P.money);
		grown.Sub(before);
		Assert.True(grown.IsGreaterEqual(Boot.P.attack));
		Assert.True(StateFileManager.Instance.LoadPlayerState().money.IsGreaterEqual(before));
		Assert.True(Boot.P.daily.ContainsKey(DateTime.Today));
	}

	[Fact]
	public void NewDigitOfMoneyRaisesDigitStepAndRefreshesReinforce()
	{
		Boot.Title();
		Boot.Go(STATE.REINFORCE);
		// Chara1 is blanked so the assert can tell the reinforce list was redrawn. After money
		// times 1000 and 1.1 seconds, digit_step rises by exactly one and the text returns.
		Text chara1 = GameObject.Find("Chara1").GetComponent<Text>();
		string shown = chara1.text;
		chara1.text = "";
		int step = Boot.P.digit_step;
		Boot.P.money.Mul(1000);
		Engine.Run(1.1f);
		Assert.Equal(step + 1, Boot.P.digit_step);
		Assert.Equal(shown, chara1.text);
	}

	[Fact]
	public void RaidBattleStopsIncomeAndSavesEveryTenSeconds()
	{
		Boot.Title();
		Boot.Go(STATE.RAID_BATTLE);
		Boot.P.Stone = 42;
		// For 5 seconds money must not move and the stone change must not be saved yet. By 10.5
		// seconds the save has run and holds 42.
		string money = Boot.P.money.GetStr();
		Engine.Run(5);
		Assert.Equal(money, Boot.P.money.GetStr());
		Assert.NotEqual(42, StateFileManager.Instance.LoadPlayerState().Stone);
		Engine.Run(5.5f);
		Assert.Equal(42, StateFileManager.Instance.LoadPlayerState().Stone);
	}

	[Fact]
	public void PauseAndQuitSaveEverythingKeepTheEndTimeAndUnbindBilling()
	{
		Boot.Title();
		Boot.P.Stone = 77;
		// Pausing saves the player at once, along with an end time within 5 seconds of now.
		Engine.Pause(true);
		Assert.Equal(77, StateFileManager.Instance.LoadPlayerState().Stone);
		Assert.True((DateTime.Now - StateFileManager.Instance.LoadEndTime()).TotalSeconds < 5);
		// A clock that went back keeps the end time saved before.
		DateTime future = DateTime.Now.AddHours(1);
		GameManager.Instance.EndTime = future;
		Engine.Quit();
		Assert.NotEqual(future, StateFileManager.Instance.LoadEndTime());
		// Quitting also leaves billing unbound.
		Assert.False(GoogleIAB.isBound);
	}

	[Fact]
	public void DebugKeysAndTitleButtonsChangeTheState()
	{
		Boot.Title();
		Boot.P.Stone = 0;
		int step = Boot.P.digit_step;
		BigInt money = new BigInt(Boot.P.money);
		money.Mul(2);
		// One 0.1 second run with A, B, C and the right arrow held sets Stone to 100, raises
		// digit_step by one, at least doubles money and sets RaidPoint to 100000.
		foreach (KeyCode k in new[] { KeyCode.A, KeyCode.B, KeyCode.C, KeyCode.RightArrow }) Engine.Hold(k);
		Engine.Run(0.1f);
		Assert.Equal(100, Boot.P.Stone);
		Assert.Equal(step + 1, Boot.P.digit_step);
		Assert.True(Boot.P.money.IsGreaterEqual(money));
		Assert.Equal("100000", Boot.P.RaidPoint.GetStr());
		// From 100 stones, UpStone gives 2200 and shows its done text, which goes back to the
		// button label after a second.
		Boot.Tap("UpStone");
		Assert.Equal(2200, Boot.P.Stone);
		Assert.Equal("2倍にしました！", Boot.Text("StoneText"));
		Engine.Run(1);
		Assert.Equal("UpStone", Boot.Text("StoneText"));
		Boot.Go(STATE.RAID);
		// On RAID, stamina is 2 after U. After I, StaminaDate is 170 to 176 seconds ahead, a
		// window that leaves room for frame time.
		Engine.Hold(KeyCode.U);
		Engine.Run(0.1f);
		Assert.Equal(2, Boot.P.Stamina);
		Engine.Hold(KeyCode.I);
		Engine.Run(0.1f);
		Assert.InRange((Boot.P.StaminaDate - DateTime.Now).TotalSeconds, 170, 176);
	}

	[Fact]
	public void ResetVersionQuitsAndTheNextLaunchStartsAfresh()
	{
		Boot.Title();
		Boot.P.Stone = 500;
		// ResetVersion shows its message and quits within half a second. The next start with false
		// then looks like a first launch: OTHER, Stone 0, T1.
		Boot.Tap("ResetVersion");
		Assert.Equal("初期化しました！", Boot.Text("ResetText"));
		Engine.Run(0.5f);
		Assert.True(Engine.quit);
		Boot.Start(false);
		Assert.Equal(STATE.OTHER, Boot.State);
		Assert.Equal(0, Boot.P.Stone);
		Assert.Equal(TutorialState.State.T1, Boot.Tutorial.state);
	}

	[Fact]
	public void TitleTapEntersTheFarmAndAnUnfinishedTutorialResumesOnItsScreen()
	{
		Boot.Title();
		Boot.Tap("TitleManager");
		Assert.Equal(STATE.FARM, Boot.State);
		Assert.True(Boot.Shown("MapItem"));

		// A tutorial saved at T3 resumes on the farm shop with Navi shown, and the saved FarmLevel
		// of 4 comes back as 0.
		Boot.Start();
		Boot.Tutorial.state = TutorialState.State.T3;
		Boot.P.FarmLevel = 4;
		Engine.Quit();
		Boot.Start(false);
		Assert.Equal(STATE.SHOP, Boot.State);
		Assert.Equal(BaseSceneManager.SHOP_STATE.S_FARM, SingletonMonoBehaviour<BaseSceneManager>.Instance.s_state);
		Assert.Equal(0, Boot.P.FarmLevel);
		Assert.True(Boot.Shown("Navi"));
	}

	[Fact]
	public void WelcomePopupClosesAndItsExtensionOpensTheBattleShop()
	{
		Return(0);
		Boot.Tap("WelcomeClose");
		Engine.Run(0.3f);
		Assert.False(Boot.Shown("WelcomePop"));

		// Return is run again so the welcome popup is back; its Extension button opens the battle
		// shop.
		Return(0);
		Boot.Tap("Extension");
		Assert.Equal(STATE.SHOP, Boot.State);
		Assert.Equal(BaseSceneManager.SHOP_STATE.S_BATTLE, SingletonMonoBehaviour<BaseSceneManager>.Instance.s_state);
	}

	/// <summary>
	/// Review and Never set LaunchCount to 999 and Later sets it to 5, and each closes the popup
	/// within 0.3 seconds.
	/// </summary>
	[Theory]
	[InlineData("Review", 999)]
	[InlineData("Later", 5)]
	[InlineData("Never", 999)]
	public void ReviewPopupButtonsCloseItAndSetTheCount(string button, int count)
	{
		Return(4);
		Boot.Tap(button);
		Engine.Run(0.3f);
		Assert.False(Boot.Shown("ReviewPop"));
		Assert.Equal(count, Boot.P.LaunchCount);
	}

	[Fact]
	public void StoryScrollsForTwelveSecondsThenStartsTutorialT1()
	{
		// StartButton is hidden until the story has scrolled for 11 seconds. Tapping it enters
		// FARM at T1.
		Boot.Start();
		Assert.False(Boot.Shown("StartButton"));
		Engine.Run(11);
		Assert.True(Boot.Shown("StartButton"));
		Boot.Tap("StartButton");
		Engine.Run(0.5f);
		Assert.Equal(STATE.FARM, Boot.State);
		Assert.True(Boot.Shown("Navi"));
		Assert.Equal(TutorialState.State.T1, Boot.Tutorial.state);
	}

	[Fact]
	public void StoryTapSkipsTheScrollAndSkipTutorialEndsIt()
	{
		Boot.Start();
		Boot.Tap("Story");
		Assert.True(Boot.Shown("StartButton"));
		Boot.Tap("SkipTutorial");
		Assert.False(Boot.Shown("Story"));
		Assert.True(Boot.Tutorial.isEnd());
	}

	[Fact]
	public void TabsChangeScreensIgnoreRepeatsAndLightTheCurrentTab()
	{
		Boot.Title();
		// The current tab gets its _on sprite and the others their _off sprite. A tab tapped right
		// after a state change is ignored, and it works again after 0.3 seconds.
		Boot.Tap("tab_reinforce");
		Assert.Equal(STATE.REINFORCE, Boot.State);
		Assert.Equal("tab_reinforce_on", GameObject.Find("tab_reinforce").GetComponent<Image>().sprite.name);
		Assert.Equal("tab_farm_off", GameObject.Find("tab_farm").GetComponent<Image>().sprite.name);
		Assert.True(Boot.Shown("AttackPerSecond"));
		Boot.Go(STATE.FARM);
		Assert.False(Boot.Shown("AttackPerSecond"));
		Boot.Tap("tab_reinforce");
		Assert.Equal(STATE.FARM, Boot.State);
		Engine.Run(0.3f);
		Boot.Tap("tab_reinforce");
		Assert.Equal(STATE.REINFORCE, Boot.State);
	}

	[Fact]
	public void TutorialRunsT1ToT7ThenT8ToT12OnTheirScreensThenEnds()
	{
		// Walks T1 to T7 by tapping Navi and then each step's target. The Engine.Run waits give
		// each step time before its Navi tap.
		Boot.Start();
		Boot.Tap("Story");
		Boot.Tap("StartButton");
		Engine.Run(0.5f);
		Assert.False(Banner("bannerFootId"));
		Boot.Tap("Navi");
		Assert.True(Boot.Shown("Arrow"));
		Assert.True(Boot.Shown("Mask0"));
		Assert.False(Boot.Shown("Mask7"));
		Boot.Tap("MapItem");
		Assert.Equal(TutorialState.State.T2, Boot.Tutorial.state);
		Engine.Run(2.5f);
		Boot.Tap("Navi");
		Boot.Tap("SISETSU");
		Assert.Equal(TutorialState.State.T3, Boot.Tutorial.state);
		Engine.Run(0.5f);
		Boot.Tap("Navi");
		Boot.Tap("LevelBuy");
		Boot.Tap("LevelBuy");
		Boot.Tap("Buy1");
		Assert.Equal(TutorialState.State.T4, Boot.Tutorial.state);
		Engine.Run(0.5f);
		Boot.Tap("Navi");
		Boot.Tap("Buy1");
		Engine.Run(0.5f);
		Assert.False(Boot.Shown("Navi"));
		Boot.Tap("tab_farm");
		Assert.Equal(TutorialState.State.T5, Boot.Tutorial.state);
		Engine.Run(0.5f);
		Boot.Tap("Navi");
		Boot.Tap("Present1");
		Assert.Equal(TutorialState.State.T6, Boot.Tutorial.state);
		Engine.Run(3.5f);
		Boot.Tap("Navi");
		Boot.Tap("Present2");
		Engine.Run(3.5f);
		Assert.False(Boot.Shown("Navi"));
		Boot.Tap("tab_battle");
		Assert.Equal(TutorialState.State.T7, Boot.Tutorial.state);
		Engine.Run(0.5f);
		Boot.Tap("Navi");
		// Navi on the battle tab moves T7 to MIDDLE. After that, T9 to T12 become flags set on
		// their own screens.
		Assert.Equal(TutorialState.State.MIDDLE, Boot.Tutorial.state);

		Boot.Tap("tab_reinforce");
		Engine.Run(0.5f);
		Assert.False(Banner("bannerFootId"));
		Boot.Tap("Navi");
		Assert.True(Boot.Tutorial.isT9);
		Boot.Go(STATE.RAID);
		Engine.Run(0.5f);
		Boot.Tap("Navi");
		// The shop screens are reached through ChangeState with a shop sub-state, and 0.8 seconds
		// passes before each Navi tap.
		BaseSceneManager.ChangeState(BaseSceneManager.SHOP_STATE.S_BATTLE);
		Engine.Run(0.8f);
		Boot.Tap("Navi");
		BaseSceneManager.ChangeState(BaseSceneManager.SHOP_STATE.S_RAID);
		Engine.Run(0.8f);
		Boot.Tap("Navi");
		Assert.True(Boot.Tutorial.isT10 && Boot.Tutorial.isT11 && Boot.Tutorial.isT12);
		Assert.False(Boot.Tutorial.isT8);

		// With small_count at 0, 8 seconds of battle lead to the last Navi tap. The tutorial then
		// ends and TutorialManager has no instance.
		BossStateManager.Instance.boss_state.small_count = 0;
		Boot.Go(STATE.BATTLE);
		Engine.Run(8);
		Boot.Tap("Navi");
		Assert.True(Boot.Tutorial.isEnd());
		Assert.Null(SingletonMonoBehaviour<TutorialManager>.Instance);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BannersFollowTheScreenAndTheTutorialStep()
	{
		// The foot banner is off on the title and on after entering the farm, while the icon
		// banner stays off.
		Boot.Title();
		Assert.False(Banner("bannerFootId"));
		Boot.Tap("TitleManager");
		Assert.True(Banner("bannerFootId"));
		Assert.False(Banner("bannerIconId"));

		Boot.Start();
		// In MIDDLE the foot banner stays off on REINFORCE until isT9 is set.
		Boot.Tutorial.state = TutorialState.State.MIDDLE;
		Boot.Go(STATE.REINFORCE);
		Assert.False(Banner("bannerFootId"));
		Boot.Tutorial.isT9 = true;
		Boot.Go(STATE.REINFORCE);
		Assert.True(Banner("bannerFootId"));
	}
}
