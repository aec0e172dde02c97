/*
 * Global state for the current game round, which Init returns to no state, not paused and not
 * ended.
 */
using UnityEngine;

public static class GameInfo {

	static public void Init()
	{
		gameState = GameState.None;

		isPause = false;
		isEnd = false;
	}

	public enum GameState
	{
		None,
		Idle,
		Intro,
		Play,
		Outro,
		End
	}

	public static GameState gameState = GameState.None;

	public static bool isPause = false;
	public static bool isEnd = false;
}
