// Stands in for the Unify-wiki DebugConsole (in-game log and commands): logs to the console and keeps the commands.
using System.Collections.Generic;
using UnityEngine;

public class DebugConsole
{
	public delegate void DebugCommand(params string[] args);

	private static readonly Dictionary<string, DebugCommand> m_commands = new Dictionary<string, DebugCommand>();

	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void RegisterCommand(string commandString, DebugCommand commandCallback)
	{
		m_commands[commandString] = commandCallback;
	}
}
