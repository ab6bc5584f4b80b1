using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Xunit;

// 2D Toolkit, HOTween and iTween through the game classes that use them.
public class ToolkitTests : GameTest
{
	static T Make<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	[Fact]
	public void SplashFadesInThenOutThenLoadsTheNextLevel()
	{
		PlayerLoop.SetScenes("Splash", "MainMenu");
		tk2dSprite fade = Make<tk2dSprite>("fade");
		SplashScreenControl splash = Make<SplashScreenControl>("splash");
		splash.m_fadeSprite = fade;
		splash.m_duration = 1f;

		PlayerLoop.Step(1f / 60f);
		Assert.True(fade.color.a < 0.1f);
		PlayerLoop.Run(0.6f);
		Assert.Equal(1f, fade.color.a, 3);
		Assert.Equal("Splash", Application.loadedLevelName);

		for (int i = 0; i < 120 && Application.loadedLevelName == "Splash"; i++)
			PlayerLoop.Step(1f / 60f);
		Assert.Equal(0f, fade.color.a, 2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void PressingAToggleButtonSwitchesItsSpriteBothWays()
	{
		GameObject button = new GameObject("toggle");
		button.SetActive(false);
		tk2dSprite sprite = button.AddComponent<tk2dSprite>();
		tk2dUIItem item = button.AddComponent<tk2dUIItem>();
		tk2dToggleButton toggle = button.AddComponent<tk2dToggleButton>();
		toggle.m_currentState = tk2dToggleButton.ButtonState.ON;
		toggle.m_spriteNameOn = "music_on";
		toggle.m_spriteNameOff = "music_off";
		toggle.m_uiItem = item;
		List<tk2dToggleButton.ButtonState> clicks = new List<tk2dToggleButton.ButtonState>();
		toggle.m_onClicked = (b, state) => clicks.Add(state);
		button.SetActive(true);
		PlayerLoop.Step(1f / 60f);
		Assert.Equal("music_on", sprite.CurrentSprite.name);

		item.SimulateClick();
		Assert.Equal("music_off", sprite.CurrentSprite.name);
		item.SimulateClick();
		Assert.Equal("music_on", sprite.CurrentSprite.name);
		Assert.Equal(new[] { tk2dToggleButton.ButtonState.OFF, tk2dToggleButton.ButtonState.ON }, clicks);
	}

	[Fact]
	public void PressingACollectionTabSwitchesLampsAndDimmersAndSlidesThePages()
	{
		tk2dUIItem[] tabs = new tk2dUIItem[2];
		tk2dToggleButton[] lamps = new tk2dToggleButton[2];
		tk2dToggleUI[] dimmers = new tk2dToggleUI[2];
		GameObject[] pages = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			tabs[i] = Make<tk2dUIItem>("tab" + i);
			GameObject lamp = new GameObject("lamp" + i);
			lamp.AddComponent<tk2dSprite>();
			lamps[i] = lamp.AddComponent<tk2dToggleButton>();
			lamps[i].m_spriteNameOn = "lamp_on";
			lamps[i].m_spriteNameOff = "lamp_off";
			dimmers[i] = Make<tk2dToggleUI>("dimmer" + i);
			dimmers[i].m_object = new GameObject("dim" + i);
			pages[i] = new GameObject("page" + i);
		}
		CollectionManager manager = Make<CollectionManager>("collection");
		manager.m_navigationYPos = 3;
		manager.m_btns = new List<tk2dUIItem>(tabs);
		manager.m_btnToggles = lamps;
		manager.m_btnToggleUIs = dimmers;
		manager.m_contents = pages;
		manager.m_navigations = new GameObject[2];
		manager.m_buttonMaps = new ButtonMap[2];
		manager.m_collectionScrollContents = new CollectionScrollContent[2];
		PlayerLoop.Step(1f / 60f);
		Assert.Equal("lamp_on", lamps[0].GetComponent<tk2dSprite>().CurrentSprite.name);
		Assert.False(dimmers[0].m_object.activeSelf);

		tabs[1].SimulateClick();
		PlayerLoop.Run(0.7f);
		Assert.Equal("lamp_off", lamps[0].GetComponent<tk2dSprite>().CurrentSprite.name);
		Assert.Equal("lamp_on", lamps[1].GetComponent<tk2dSprite>().CurrentSprite.name);
		Assert.True(dimmers[0].m_object.activeSelf);
		Assert.False(dimmers[1].m_object.activeSelf);
		AssertNear(new Vector3(0, 3 - 40, 6), pages[0].transform.localPosition);
		AssertNear(new Vector3(0, 3, 6), pages[1].transform.localPosition);
	}

	[Fact]
	public void TextNumberTweenCountsUpWithAScalePunch()
	{
		tk2dTextMesh text = Make<tk2dTextMesh>("score");
		tk2dTextNumberTween counter = text.gameObject.AddComponent<tk2dTextNumberTween>();
		counter.m_textMesh = text;
		counter.m_toNumber = 1000;
		counter.m_tweenScale = true;

		PlayerLoop.Step(1f / 60f);
		Assert.Equal("401", text.text);
		Assert.True(text.scale.x > 1.8f);
		PlayerLoop.Run(1f);
		Assert.Equal("1,000", text.text);
		Assert.Equal(1f, text.scale.x, 3);
	}

	[Fact]
	public void ReadyCounterCountsThreeTwoOneWhileTheGameIsPausedThenCallsBack()
	{
		tk2dSprite digit = Make<tk2dSprite>("counter");
		ReadyCounter counter = Make<ReadyCounter>("ready");
		counter.m_counter = digit;
		bool timeUp = false;
		counter.m_onTimeUpCallback = () => timeUp = true;
		Time.timeScale = 0;

		// the countdown reads the wall clock: frames of 50 ms, really waited
		List<string> shown = new List<string>();
		float largest = 0;
		for (int i = 0; i < 120 && !timeUp; i++)
		{
			PlayerLoop.Step(0.05f);
			Thread.Sleep(50);
			largest = Math.Max(largest, digit.transform.localScale.x);
			string name = digit.CurrentSprite.name;
			if (shown.Count == 0 || shown[shown.Count - 1] != name)
				shown.Add(name);
		}
		Assert.True(timeUp);
		Assert.Equal(new[] { "", "countdown_3", "countdown_2", "countdown_1" }, shown);
		Assert.True(largest >= 1f);
		Assert.Equal(Vector3.zero, digit.transform.localScale);
	}

	static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.True(Math.Abs(expected.x - actual.x) < 1e-3f && Math.Abs(expected.y - actual.y) < 1e-3f && Math.Abs(expected.z - actual.z) < 1e-3f,
			"expected " + expected + ", was " + actual);
	}
}
