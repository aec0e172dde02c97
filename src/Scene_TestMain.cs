using UnityEngine;
using UnityEngine.UI;

public static class Scene_TestMain
{
	public static void Build()
	{
	}
}
