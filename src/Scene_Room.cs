using UnityEngine;
using UnityEngine.UI;

public static class Scene_Room
{
	public static void Build()
	{
	}
}
