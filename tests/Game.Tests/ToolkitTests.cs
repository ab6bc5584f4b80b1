/*
 * Builds lone objects with only the fields each game component reads, then steps the player loop
 * to check what they show. The tests cover a toggle button's sprite and callback, counting number
 * text with its scale punch, per-digit gold text, chained colour fades and the ready countdown.
 * Most checks run on simulated frame time, but the countdown reads the wall clock, so its test
 * really sleeps between frames.
 */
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
		// The callback gets the new state of each press, OFF and then ON.
		Assert.Equal(new[] { tk2dToggleButton.ButtonState.OFF, tk2dToggleButton.ButtonState.ON }, clicks);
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
		// After one 1/60 s frame the counter already shows 401 of 1,000, with the text scaled
		// above 1.8. A second of frames ends at 1,000 with the scale back at 1.
		Assert.Equal("401", text.text);
		Assert.True(text.scale.x > 1.8f);
		PlayerLoop.Run(1f);
		Assert.Equal("1,000", text.text);
		Assert.Equal(1f, text.scale.x, 3);
	}

	[Fact]
	public void GoldTextCountsUpToTheGold_AndASmallerAmountBlanksTheHigherDigits()
	{
		GoldTextControl gold = Make<GoldTextControl>("gold");
		gold.m_digit = new List<tk2dTextMesh>();
		for (int i = 0; i < 4; i++)
			gold.m_digit.Add(Text(gold.gameObject, "digit" + i));		// ones first
		Func<string> shown = () => gold.m_digit[3].text + gold.m_digit[2].text + gold.m_digit[1].text + gold.m_digit[0].text;

		gold.SetGold(1234);
		PlayerLoop.Run(3f);
		Assert.Equal("1234", shown());
		// Going down to 56 blanks the hundreds and thousands digits, so the joined text is just
		// 56.
		gold.SetGold(56);
		PlayerLoop.Run(3f);
		Assert.Equal("56", shown());
	}

	[Fact]
	public void ColorInterpolatorCallsBackEachFadeOfAChainStartedFromTheCallback()
	{
		Customtk2dColorInterpolator fader = Make<Customtk2dColorInterpolator>("fader");
		fader.m_sprite = fader.gameObject.AddComponent<tk2dSprite>();
		List<string> done = new List<string>();
		// The fade to alpha 0 starts from inside the first callback. At 0.5 s each, both finish
		// within 1.5 s.
		fader.ChangeColor(new Color(1f, 0f, 0f, 1f), iTween.EaseType.easeInOutSine, 0.5f, () => {
			done.Add("red");
			fader.ChangeAlpha(0f, iTween.EaseType.easeInOutSine, 0.5f, () => done.Add("faded"));
		});

		PlayerLoop.Run(1.5f);
		Assert.Equal(new[] { "red", "faded" }, done);
		Assert.Equal(0f, fader.m_sprite.color.a);
	}

	[Fact]
	public void ReadyCounterCountsThreeTwoOneWhileTheGameIsPausedThenCallsBack()
	{
		tk2dSprite digit = Make<tk2dSprite>("counter");
		ReadyCounter counter = Make<ReadyCounter>("ready");
		counter.m_counter = digit;
		bool timeUp = false;
		counter.m_onTimeUpCallback = () => timeUp = true;
		// A time scale of 0 stands for a paused game, and the countdown still runs.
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
		// The first name seen is empty, before the 3 appears. After the 1 the callback fires and
		// the digit's scale ends at zero, having reached at least 1.
		Assert.Equal(new[] { "", "countdown_3", "countdown_2", "countdown_1" }, shown);
		Assert.True(largest >= 1f);
		Assert.Equal(Vector3.zero, digit.transform.localScale);
	}
}
