using System;
using System.IO;
using System.Reflection;
using FBPrime31Wrapper;
using UnityEngine;
using Xunit;

// Each test class starts from a reset engine and an empty save folder.
public abstract class GameTest : IDisposable
{
	// the build settings' scenes, in their order
	protected static readonly string[] Scenes = { "SplashScreen", "MainMenu", "Shop", "LoadingScene", "InGameZone_CoralBay",
		"InGameZone_Hazard", "InGameZone_Frozen", "InGameZone_BlueHole", "Collection", "Credit" };

	protected readonly string m_saveFolder;

	/// <summary>
	/// Taken at construction, so Dispose restores the writers that were in use before the test.
	/// </summary>
	readonly TextWriter m_stderr = Console.Error;
	readonly TextWriter m_stdout = Console.Out;
	StringWriter m_errorLog;
	StringWriter m_output;
	Action<int> m_onLevelLoaded;
	string[] m_failingErrors = new string[0];

	protected GameTest()
	{
		// A GUID per instance keeps the test folders apart, even when tests run side by side.
		m_saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(m_saveFolder);
		// Points the game's saves at the fresh, empty folder.
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_saveFolder);
		PlayerLoop.Reset();
		ResetStatics();
	}

	public virtual void Dispose()
	{
		// Unhooked first, so scene loads in later tests do not build this test's objects.
		if (m_onLevelLoaded != null)
			PlayerLoop.LevelLoaded -= m_onLevelLoaded;
		PlayerLoop.Reset();
		ResetStatics();
		// An IOException, such as a file still open, leaves the folder behind instead of failing
		// the test.
		try { Directory.Delete(m_saveFolder, true); } catch (IOException) { }
		if (m_output != null)
			Console.SetOut(m_stdout);
		if (m_errorLog != null)
		{
			// Standard error is restored before the checks, since a failing Assert throws and
			// would skip it.
			Console.SetError(m_stderr);
			// Each failing string is matched as a substring of everything logged.
			foreach (string error in m_failingErrors)
				Assert.DoesNotContain(error, Errors);
		}
	}

	// What the engine's reset leaves: FishManager is a plain static singleton (a collection completed in one test must
	// not outlive it), and FBManager's handlers are static events.
	static void ResetStatics()
	{
		// Relies on the private field being named m_instance; with another name GetField returns
		// null and this line throws.
		typeof(FishManager).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		// Only public static fields of a delegate type are cleared; other fields keep their
		// values.
		foreach (FieldInfo handler in typeof(FBManager).GetFields(BindingFlags.Public | BindingFlags.Static))
			if (typeof(Delegate).IsAssignableFrom(handler.FieldType))
				handler.SetValue(null, null);
	}

	// From here on, what the game logs as an error or exception (the loop logs and goes on, as Unity does) is kept in
	// Errors, and the test fails if it holds any of `failing` at its end.
	protected void CaptureErrors(params string[] failing)
	{
		m_errorLog = new StringWriter();
		// A second call replaces both the log and the failing list.
		Console.SetError(m_errorLog);
		m_failingErrors = failing;
	}

	/// <summary>
	/// Throws NullReferenceException if CaptureErrors has not run.
	/// </summary>
	protected string Errors { get { return m_errorLog.ToString(); } }

	// from here on, what the game prints (Debug.Log, OpenURL, the plug-ins' answers) goes to the writer returned
	protected StringWriter CaptureOutput()
	{
		m_output = new StringWriter();
		Console.SetOut(m_output);
		return m_output;
	}

	// the build settings' Scenes, the loop on the first; `onLevelLoaded` builds a scene's objects as its file would hold them
	protected void UseScenes(Action<int> onLevelLoaded = null)
	{
		PlayerLoop.SetScenes(Scenes);
		// Reset comes after SetScenes, so the loop restarts on the first scene of the new list.
		PlayerLoop.Reset();
		m_onLevelLoaded = onLevelLoaded;
		if (onLevelLoaded != null)
			PlayerLoop.LevelLoaded += onLevelLoaded;
	}

	// the SplashScreen scene's GameSystem, run until its data is loaded
	protected internal static GameSystem Boot()
	{
		GameSystem gs = new GameObject("GameSystem").AddComponent<GameSystem>();
		// At most 600 frames of 1/60 s, ten seconds of game time, before the assertion fails.
		for (int i = 0; i < 600 && !gs.m_isDataLoaded; i++)
			PlayerLoop.Step(1f / 60f);
		Assert.True(gs.m_isDataLoaded);
		return gs;
	}

	// a new object under `parent`, or at the scene's root without one
	protected internal static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		if (parent != null)
			child.transform.parent = parent.transform;
		return child;
	}

	protected internal static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	protected internal static tk2dTextMesh Text(GameObject parent, string name)
	{
		return Add<tk2dTextMesh>(parent, name);
	}

	// a button sending `method` to `target` when pressed
	protected internal static tk2dUIItem Button(GameObject parent, string name, GameObject target, string method)
	{
		tk2dUIItem button = Add<tk2dUIItem>(parent, name);
		button.sendMessageTarget = target;
		button.SendMessageOnClickMethodName = method;
		return button;
	}

	// an inspector field set, private or not
	protected internal static void Set(object target, string field, object value)
	{
		// Private fields declared on a base class are not found; an unknown name makes GetField
		// return null and SetValue throw.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	// a popup prefab: inactive, as a prefab is not part of the running scene; named after its type unless told otherwise
	protected internal static T PopupPrefab<T>(GameObject parent, string name = null) where T : PopupBase
	{
		GameObject go = Child(parent, name ?? typeof(T).Name);
		// Deactivated before AddComponent, so the popup's Awake does not run on the prefab.
		go.SetActive(false);
		T pop = go.AddComponent<T>();
		pop.m_popBg = Child(go, "bg");
		pop.m_popMain = Child(go, "main");
		pop.m_popBlackBg = Add<tk2dSprite>(go, "black");
		return pop;
	}

	// the scene's main camera, tagged as Camera.main finds it
	protected internal static void NewMainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		// Camera.main finds the camera by this tag.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
	}

	// the GameSystem prefab's CameraTransition (its cover hidden between loads)
	protected static void AddTransition(GameSystem gs)
	{
		gs.m_transition = gs.gameObject.AddComponent<CameraTransition>();
		gs.m_transition.m_transitionObject = Child(gs.gameObject, "Cover");
		gs.m_transition.m_transitionObject.SetActive(false);
	}

	protected static void RunUntilScene(string scene)
	{
		// The same ten-second cap as Boot.
		for (int i = 0; i < 600 && Application.loadedLevelName != scene; i++)
			PlayerLoop.Step(1f / 60f);
		Assert.Equal(scene, Application.loadedLevelName);
	}
}
