using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GlobalDefination;

// The first run of a new player (J40): each tutorial step of the run waits for a touch, and the finished steps are saved.
public class TutorialRunTests : GameTest
{
	/// <summary>
	/// The PlayerPrefs key polled below; the run counts as saved once it holds a non-empty string.
	/// </summary>
	const string SAVE_KEY = "MFSD";

	[Fact]
	public void FirstRun_EachStepWaitsForATouch_AndTheFinishedStepsAreSavedAndNeverShownAgain()
	{
		GameSystem gs = InGameScene.Boot();
		TutorialSystem.InitTutorialData(false);		// a new player
		TutorialSystem.SetTutorialStep(TutorialSystem.TutorialStep.MAIN_MENU_ARROW, true);	// the map's arrow led here
		Application.LoadLevel("InGameZone_CoralBay");
		PlayerLoop.Step(1f / 60f);
		InGameScene scene = new InGameScene();
		scene.Run(1f);
		Assert.Equal(PlayerPlayMode.NONE, scene.m_player.m_playMode);		// the mine waits for the touch

		// throw, then dive (tilt), the depth limit, the torpedo: each shown until touched, the later ones with play paused
		List<string> shown = new List<string>();
		List<bool> paused = new List<bool>();
		// Four steps in order. The third, the depth limit, is dismissed with the back key, so both
		// ways of dismissing are checked to end the pause.
		for (int step = 0; step < 4; step++)
		{
			Assert.True(scene.RunUntil(() => scene.m_tutorial.m_isTutorialRunning, 30f));
			// The step has been running for half a second before its panel, text and pause are
			// read.
			scene.Run(0.5f);
			Assert.True(scene.m_tutorial.m_tutorialPanel.activeSelf);
			shown.Add(scene.m_tutorial.m_tutorialText.text);
			// Counted as paused only if GameSystem says so and time is frozen as well.
			paused.Add(GameSystem.IsPaused && Time.timeScale == 0f);
			if (step == 2)
			{
				Input.PressKey(KeyCode.Escape);		// the back key goes on as a touch does, through GameSystem
				PlayerLoop.Step(1f / 60f);
			}
			else
				scene.m_tutorial.m_touchReceiver.SimulateClick();
			// Each dismissal must lift the pause at once, before the next step is awaited.
			Assert.False(GameSystem.IsPaused);
		}
		Assert.Equal(new[] { "Fish are coming! Tap to throw your mine", "Tilt your device to avoid the mob fish",
			"You reached the depth limit! Your mine turns into a torpedo", "Tilt to steer the torpedo into fish on the way up" }, shown);
		Assert.Equal(new[] { false, true, true, true }, paused);
		Assert.Equal(PlayerPlayMode.FLOAT, scene.m_player.m_playMode);

		// a touch with no step on screen does nothing; without a burst tank the burst steps stay for later
		scene.m_tutorial.m_touchReceiver.SimulateClick();
		Assert.False(scene.m_tutorial.m_isTutorialRunning);
		Assert.True(TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.PRESS_HOLD_USE_BURST_POWER_MINE));

		// the end of the run saves; the next start loads the steps done and the next run goes on without them
		Assert.True(scene.RunUntil(() => PlayerPrefs.GetString(SAVE_KEY, "") != "", 60f));
		// A restart: the loop is cleared and a new GameSystem boots from the save.
		PlayerLoop.Reset();
		gs = Boot();
		gs.m_fishZoneDatas = new tk2dSpriteCollectionData[4];
		Assert.False(TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.MAIN_MENU_ARROW));
		Assert.False(TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.REACH_LIMIT));
		scene = new InGameScene();
		// No touch is given in this run. With the steps saved, the mine dives by itself within 5
		// s.
		Assert.True(scene.RunUntil(() => scene.m_player.m_playMode == PlayerPlayMode.DIVE, 5f));
		Assert.True(scene.RunUntil(() => scene.m_player.m_playMode == PlayerPlayMode.FLOAT, 30f));
		Assert.False(scene.m_tutorial.m_tutorialPanel.activeSelf);
		Assert.False(GameSystem.IsPaused);
	}
}
