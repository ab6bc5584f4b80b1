/*
 * Builds only the objects that TutorialSystem and the HUD read, then runs the player loop until
 * the HUD's burst tank asks for the burst step, and checks that the touch resumes play. It also
 * drives AchievementSystem through a save, a loop reset and a fresh boot, listening to the reports
 * through the GameAgent callback. The burst helpers reset the tutorial and game data before
 * building, so the step starts pending for a player with a level-1 burst tank.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GlobalDefination;

// TutorialSystem's burst step asked for by the HUD, and AchievementSystem's save, each through the code that calls them.
public class SystemsTests : GameTest
{
	#region scene helpers

	// The in-game HUD; its burst tank slides in, then asks for the burst tutorial.
	static InGameControl NewHud()
	{
		InGameControl hud = new GameObject("InGameControl").AddComponent<InGameControl>();
		hud.m_seaZoneMeterText = Child(hud.gameObject, "Meter");
		hud.m_seaZoneMeterText.AddComponent<tk2dTextMesh>();
		hud.m_burstBar = Child(hud.gameObject, "BurstBar");
		hud.m_burstBar.AddComponent<tk2dClippedSprite>();
		hud.m_comboMultipler = Child(hud.gameObject, "Combo").AddComponent<ComboSpriteNumber>();
		hud.m_inGameTopUI = Child(hud.gameObject, "TopUI");
		hud.m_burstTank = Child(hud.gameObject, "BurstTank");
		hud.m_fishKillText = Child(hud.gameObject, "FishKill").AddComponent<tk2dTextMesh>();
		hud.m_gameScoreText = Child(hud.gameObject, "Score").AddComponent<tk2dTextMesh>();
		return hud;
	}

	// The tutorial overlay: a panel holding the text and the full-screen touch receiver.
	static TutorialSystem NewTutorialSystem()
	{
		GameObject go = new GameObject("TutorialSystem");
		// Kept inactive while the panel, text and touch receiver are attached, then activated
		// last, so the system starts with them set.
		go.SetActive(false);
		TutorialSystem tutorial = go.AddComponent<TutorialSystem>();
		tutorial.m_tutorialPanel = Child(go, "Panel");
		tutorial.m_tutorialText = Child(tutorial.m_tutorialPanel, "Text").AddComponent<tk2dTextMesh>();
		tutorial.m_touchReceiver = Child(tutorial.m_tutorialPanel, "Touch").AddComponent<tk2dUIItem>();
		go.SetActive(true);
		return tutorial;
	}

	// a new player with a burst tank, the HUD and the tutorial overlay; the burst step not done
	static TutorialSystem NewBurstTutorialScene()
	{
		TutorialSystem.InitTutorialData(false);
		TutorialSystem.SetTutorialStep(TutorialSystem.TutorialStep.PRESS_HOLD_USE_BURST_POWER_MINE, false);
		GameDataManager.Reset();
		GameDataManager.BurstTankLevel = PowerLevel.LEVEL_1;
		TutorialSystem tutorial = NewTutorialSystem();
		NewMainCamera();
		NewHud();
		return tutorial;
	}

	#endregion

	[Fact]
	public void TutorialStepNotDone_PausesThePlay_UntilTheTouch_ThenGoesOn()
	{
		TutorialSystem tutorial = NewBurstTutorialScene();

		// Two seconds lets the tank slide in and the step start. The step holds play at time scale
		// 0 until the touch.
		PlayerLoop.Run(2f);
		Assert.True(tutorial.m_isTutorialRunning);
		Assert.True(tutorial.m_tutorialPanel.activeSelf);
		Assert.True(GameSystem.IsPaused);
		Assert.Equal(0f, Time.timeScale);

		// The touch brings the time scale back to 1, hides the panel and marks the step as no
		// longer locked.
		tutorial.m_touchReceiver.SimulateClick();

		Assert.False(GameSystem.IsPaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(tutorial.m_tutorialPanel.activeSelf);
		Assert.False(TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.PRESS_HOLD_USE_BURST_POWER_MINE));
	}

	[Fact]
	public void Achievements_SurviveASaveAndALoad_AndAreReportedOnce()
	{
		GameSystem gs = Boot();
		List<string> reported = new List<string>();
		GameAgent.Instance.m_achievementCallback += (success, id) => reported.Add(id);
		// GAME_COUNT reaching 10 reports its first id once.
		AchievementSystem.Instance.AddAchievement(AchievementType.GAME_COUNT, 1, 10);
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_GAME_COUNT_1" }, reported);
		gs.GameSave.SaveGame();

		PlayerLoop.Reset();
		Boot();

		// After the save and a fresh boot the count is still 10, and adding again reports nothing.
		AchievementSaveData saved = System.Array.Find(AchievementSystem.Instance.getSaveData(), a => a.m_type == AchievementType.GAME_COUNT);
		Assert.Equal(10, saved.m_count);
		reported.Clear();
		// The callback is attached again on the instance after the boot.
		GameAgent.Instance.m_achievementCallback += (success, id) => reported.Add(id);
		AchievementSystem.Instance.AddAchievement(AchievementType.GAME_COUNT, 1, 10);
		Assert.Empty(reported);
	}
}
