using System;
using System.IO;
using UnityEngine;

// Each test class starts from a reset engine and an empty save folder.
public abstract class GameTest : IDisposable
{
	protected readonly string m_saveFolder;

	protected GameTest()
	{
		m_saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(m_saveFolder);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_saveFolder);
		PlayerLoop.Reset();
	}

	public virtual void Dispose()
	{
		PlayerLoop.Reset();
		try { Directory.Delete(m_saveFolder, true); } catch (IOException) { }
	}
}
