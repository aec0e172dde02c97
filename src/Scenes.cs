/*
 * 씬 파일 대신 코드로 각 씬의 오브젝트를 만든다: 스크립트가 찾거나 연결하는 것만.
 * Builds each scene's objects in code, in place of the scene files: only what the scripts look up or bind.
 */
using UnityEngine;

public static class Scenes
{
	public static readonly string[] Names = { "Title", "Lobby", "Room", "testmain" };

	public static void Register()
	{
		Engine.BuildScenes = Names;
		Engine.SceneBuilder = Build;
	}

	static void Build(string name)
	{
		switch (name)
		{
			case "Title": Scene_Title.Build(); break;
			case "Lobby": Scene_Lobby.Build(); break;
			case "Room": Scene_Room.Build(); break;
			case "testmain": Scene_TestMain.Build(); break;
		}
	}

	public static GameObject Obj(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static GameObject Prefab(GameObject go)
	{
		Engine.MakePrefab(go);
		return go;
	}

	/// <summary>팝업 프리팹: 팝업 스크립트와 열고 닫는 크기 애니메이션</summary>
	public static GameObject Popup<T>(string name) where T : Component
	{
		GameObject go = Obj(name, null);
		go.AddComponent<T>();
		Popup_ScaleAnimation ani = go.AddComponent<Popup_ScaleAnimation>();
		ani.OnAniLength = 0.2f;
		ani.OffAniLength = 0.2f;
		ani.OnAniFrom = 0.5f;
		ani.animationTarget = go;
		return Prefab(go);
	}

	/// <summary>목록 항목 프리팹</summary>
	public static GameObject Item<T>(string name) where T : Component
	{
		GameObject go = Obj(name, null);
		go.AddComponent<T>();
		return Prefab(go);
	}
}
