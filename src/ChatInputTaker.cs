/*
 * Chat input panel that opens the on-screen keyboard and passes the typed text to a callback once
 * the keyboard reports done. It closes on Escape, on cancel or on a second open call. Every frame
 * it measures the keyboard height and resizes the panel to sit above it, and outChat keeps a
 * rolling chat log.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ChatInputTaker : MonoBehaviour 
{
	public Canvas canvas;
	public GameObject panel;
	public Text text;
	public int panelMargin;	
	
	private Vector2 panelPosition;
	private Vector2 panelSize;
	
	private TouchScreenKeyboard keyboard;
	private int keyboardsize;
	private Coroutine entering;
	
	private void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			closePanel();
			return;
		}
		
		// Keyboard height in canvas units with 30% extra; for example, 600 px at scale factor 2
		// gives 390.
		keyboardsize = (int)(getHeight() * 1.3f / canvas.scaleFactor);
		
		setPanelSize();
		
		RectTransform pr = panel.GetComponent<RectTransform>();
		pr.anchoredPosition = panelPosition;
		pr.sizeDelta = panelSize;
		
		if (keyboard != null && keyboard.wasCanceled)
		{
			closePanel ();
		}
		
	}
	
	public void setPanelSize()
	{
		// With margin 10 and keyboardsize 390 this gives position (0, 195) and size delta (-20,
		// -410), shrinking the panel by the keyboard height plus margins.
		panelPosition.Set(0, keyboardsize / 2);
		panelSize.Set(-(panelMargin * 2), -keyboardsize - panelMargin * 2);
	}
	
	public void outChat(string chattext)
	{
		if (string.IsNullOrEmpty(chattext))
			return;
		
		text.text = text.text + "\n" + chattext;
		
		string temp = text.text;
		// Keeps only the last 1000 characters so the log text cannot grow without bound.
		if (temp.Length > 1000)
		{
			text.text = temp.Substring(temp.Length - 1000, 1000);
		}
	}
	
	public void closePanel()
	{
		panel.SetActive(false);
		keyboard = null;
		// Stopping the coroutine keeps onDone from firing after the panel has been closed.
		if (entering != null)
			StopCoroutine(entering);
	}
	
	public void open(UnityEngine.Events.UnityAction<string> onDone)
	{
		if (panel.activeInHierarchy)
		{
			closePanel();
			return;
		}
		
		panel.SetActive(true);
		keyboard = TouchScreenKeyboard.Open(string.Empty);
		entering = StartCoroutine(enterText(keyboard, onDone));
	}
	
	IEnumerator enterText(TouchScreenKeyboard k, UnityEngine.Events.UnityAction<string> onDone)
	{
		// Checks every frame until the keyboard finishes, then passes on its text.
		yield return new WaitUntil(() => k.done);
		onDone(k.text);
	}
	
	public int getHeight()
	{
		// Only Android measures the keyboard; every other platform reports 0, so no space is
		// reserved for a keyboard.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			return 0;
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			return getHeightAndroid();
		}
		return 0;
	}
	
	public int getHeightAndroid ()
	{
		using(AndroidJavaClass cls_unityplayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject cls_activity = cls_unityplayer.GetStatic<AndroidJavaObject>("currentActivity"))
			using (AndroidJavaObject cls_player = cls_activity.Get<AndroidJavaObject>("mUnityPlayer"))
			using (AndroidJavaObject cls_contentview = cls_player.Call<AndroidJavaObject>("getView"))
			using (AndroidJavaObject cls_rect = new AndroidJavaObject("android.graphics.Rect"))
			{
				cls_contentview.Call("getWindowVisibleDisplayFrame", cls_rect);
				// Screen height minus the visible window height, which is the number of pixels
				// covered by the keyboard or other overlays.
				return Screen.height - cls_rect.Call<int>("height");
			}
		}
	}
}
