// GameSystem.m_mainMenuState starts at 0: a fresh game opens on the map
public enum MainMenuState
{
	/// <summary>
	/// Keep MAP first so that value 0 stays the map.
	/// </summary>
	MAP,
	MAP_TO_BOOST,
	BOOST,
	BOOST_TO_MAP,
	BOOST_TO_PLAY
}
