/*
 * These tests check the game's small framework components by stepping the test player loop in
 * fixed increments. Each test builds bare GameObjects, sets only the fields the component needs,
 * and runs PlayerLoop.Run(duration, step). It then checks callback counts, active flags,
 * destruction or collider lists. GameTest resets the engine and the statics around every test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The game's small framework scripts (timers, repeaters, self-destroying holders, trigger forwarding) on the player loop.
public class FrameworkTests : GameTest
{
	/// <summary>
	/// Starts at 0 in every test, because xUnit creates a new class instance for each test.
	/// </summary>
	int m_calls;

	// a RepeatCoroutine counting its callbacks in m_calls
	RepeatCoroutine CountingRepeat()
	{
		RepeatCoroutine repeat = new GameObject("Repeat").AddComponent<RepeatCoroutine>();
		repeat.m_onCallback = () => m_calls++;
		return repeat;
	}

	[Fact]
	public void TimerCountDown_ReportsTheTimeLeft_AndCallsBackWhenTheRoundIsOver()
	{
		var timer = new TimerCountDown();
		float secondsLeft = -1f;
		int timeUps = 0;
		timer.m_OnUpdate = (h, m, s) => secondsLeft = s;
		timer.m_OnTimeUp = () => timeUps++;
		timer.SetTimeRoundInSeconds(30f);

		// A 30 s round that began 10 s ago has 20 s left. The range down to 19 s allows for the
		// time that passes between UtcNow here and the one Update reads.
		timer.Init(DateTime.UtcNow.AddSeconds(-10));
		timer.Update();
		Assert.InRange(secondsLeft, 19f, 20f);
		Assert.Equal(0, timeUps);

		// A start 31 s back is past the 30 s round, so this Update fires m_OnTimeUp exactly once.
		timer.Init(DateTime.UtcNow.AddSeconds(-31));
		timer.Update();
		Assert.Equal(1, timeUps);
	}

	[Fact]
	public void RepeatCoroutine_CallsBackEachLoop_ButNotWhileTheGameIsPaused()
	{
		CountingRepeat().Init(1f);

		// Eleven 0.25 s steps over 2.75 s are expected to call back three times.
		PlayerLoop.Run(2.75f, 0.25f);
		Assert.Equal(3, m_calls);

		try
		{
			// The finally resumes the game even if the assert fails, so a later test never starts
			// paused.
			GameSystem.setPause(false);
			PlayerLoop.Run(2f, 0.25f);
			Assert.Equal(3, m_calls);
		}
		finally
		{
			GameSystem.setResume();
		}
		// After resuming, another 1.25 s brings exactly one more call, for 4 in all.
		PlayerLoop.Run(1.25f, 0.25f);
		Assert.Equal(4, m_calls);
	}

	[Fact]
	public void RepeatCoroutine_WaitsOutTheDelayBeforeTheFirstCall()
	{
		// Init with a 1 s interval and a 0.5 s delay.
		CountingRepeat().Init(1f, 0.5f);

		// Two steps only reach the 0.5 s delay, so there is no call yet. The first call comes on
		// the next step.
		PlayerLoop.Run(0.5f, 0.25f);
		Assert.Equal(0, m_calls);
		PlayerLoop.Run(0.25f, 0.25f);
		Assert.Equal(1, m_calls);
	}

	[Fact]
	public void DestroyObjectAtChildCount_DestroysItsObject_AtTheFirstCheckWithFewEnoughChildren()
	{
		GameObject holder = new GameObject("Holder");
		GameObject first = new GameObject("A"), second = new GameObject("B");
		first.transform.parent = holder.transform;
		second.transform.parent = holder.transform;
		holder.AddComponent<DestroyObjectAtChildCount>().m_childCountToDestroy = 1;

		// Two children against a threshold of 1, so 6 s of checks leave the holder alone.
		PlayerLoop.Run(6f, 0.5f);
		Assert.True(holder != null);

		UnityEngine.Object.Destroy(second);
		// With one child left, the holder still survives 3.5 s but is gone 1 s later. The child
		// count is checked at intervals, not every frame.
		PlayerLoop.Run(3.5f, 0.5f);
		Assert.True(holder != null);
		PlayerLoop.Run(1f, 0.5f);
		Assert.True(holder == null);
		// Destroying the holder also takes its remaining child.
		Assert.True(first == null);
	}

	[Fact]
	public void ParticleAutoDeactivate_HidesTheEffectItsTimeAfterEachActivation()
	{
		GameObject effect = new GameObject("Effect");
		// The object starts inactive, so the SetActive(true) below counts as an activation.
		effect.SetActive(false);
		effect.AddComponent<ParticleAnimatorAutoDeactivateDuration>().m_time = 1f;

		effect.SetActive(true);
		// With m_time 1 s, the effect is still visible at 0.75 s and hidden at 1 s.
		PlayerLoop.Run(0.75f, 0.25f);
		Assert.True(effect.activeSelf);
		PlayerLoop.Run(0.25f, 0.25f);
		Assert.False(effect.activeSelf);

		// Activating it again restarts the countdown, so it hides a full second later.
		effect.SetActive(true);
		PlayerLoop.Run(1f, 0.25f);
		Assert.False(effect.activeSelf);
	}

	[Fact]
	public void SelfRotate_KeepsTurningWhileTheGameTimeIsStopped()
	{
		SelfRotate spinner = new GameObject("Spinner").AddComponent<SelfRotate>();
		spinner.velocity = 90f;
		Time.timeScale = 0f;

		PlayerLoop.Run(1f, 0.25f);

		// 67.5° is 90°/s over three of the four 0.25 s steps, even though timeScale is 0.
		Assert.InRange(spinner.transform.localEulerAngles.z, 67.4f, 67.6f);
	}

	[Fact]
	public void ColliderDetection_ForwardsTriggerEnterAndExit_ToItsMessagee()
	{
		var entered = new List<Collider>();
		var exited = new List<Collider>();
		ColliderDetectionDelegate listener = new GameObject("Listener").AddComponent<ColliderDetectionDelegate>();
		listener.m_onTriggerEnter = c => entered.Add(c);
		listener.m_onTriggerExit = c => exited.Add(c);

		GameObject sensor = new GameObject("Sensor");
		sensor.AddComponent<BoxCollider>().isTrigger = true;
		sensor.AddComponent<ColliderDetection>().messagee = listener.gameObject;
		GameObject fish = new GameObject("Fish");
		BoxCollider body = fish.AddComponent<BoxCollider>();
		fish.transform.position = new Vector3(5f, 0f, 0f);

		// The fish's unit box at x = 5 is clear of the trigger at the origin, so nothing is
		// entered.
		PlayerLoop.Step(0.05f);
		Assert.Empty(entered);

		fish.transform.position = new Vector3(0.5f, 0f, 0f);
		// At x = 0.5 the two unit boxes overlap. One step reports the fish's collider once,
		// through the listener.
		PlayerLoop.Step(0.05f);
		Assert.Equal(new[] { (Collider)body }, entered);

		fish.transform.position = new Vector3(5f, 0f, 0f);
		// Moving back out reports an exit with the same collider.
		PlayerLoop.Step(0.05f);
		Assert.Equal(new[] { (Collider)body }, exited);
	}
}
