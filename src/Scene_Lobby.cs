using UnityEngine;
using UnityEngine.UI;

public static class Scene_Lobby
{
	public static void Build()
	{
	}
}
