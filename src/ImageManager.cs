/*
 * Keeps one instance across scene loads that fetches sprites from URLs through a queue processed
 * by a coroutine, one request at a time, and caches each loaded sprite by URL for reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ImageManager : MonoBehaviour
{
	public static ImageManager Instance;

	Dictionary<string, Sprite> m_spritesDic = new Dictionary<string, Sprite>();
	List<ImageURL> m_urlList = new List<ImageURL> ();

	public Sprite[] Rank = new Sprite[USER.UserLevel.levelSize];

	/// <summary>
	/// A later copy destroys its own game object, so only the first instance survives.
	/// </summary>
	void Awake(){
		if(Instance == null){
			Instance = this;
			DontDestroyOnLoad(this);
		}else if(Instance != this){
			Destroy(this.gameObject);
		}
	}

	void Start(){
		StartCoroutine (GetImageOfURLStart ());
	}

	#region ProfileImage

	public delegate void SendSprite(Sprite sp);

	/// <summary>
	/// The callback runs later from the coroutine started in Start, in the order requests were
	/// added.
	/// </summary>
	public void GetImageOfURL(string url, SendSprite sendSprite){
		m_urlList.Add (new ImageURL(url, sendSprite));
	}
	
	IEnumerator GetImageOfURLStart(){
		while(true){
			if(m_urlList.Count > 0){
				
				if(m_urlList[0].url == null || m_urlList[0].url.Equals(string.Empty)) {
					m_urlList[0].sendSprite (null);
				}else if(m_spritesDic.ContainsKey(m_urlList[0].url)) {
					m_urlList[0].sendSprite (m_spritesDic[m_urlList[0].url]);
				}else{
					WWW	www = new WWW(m_urlList[0].url);
					yield return www;
					
					Sprite sp = null;
					
					// On failure the callback gets null and nothing is cached, so a later request
					// for that URL loads again.
					if(www.error != null){
						Debug.Log("Profile Image Load Fail : " + www.error);
					}else{
						sp = Sprite.Create(www.texture, new Rect(0,0, www.texture.width, www.texture.height) , new Vector2(0.5f, 0.5f) );
						m_spritesDic.Add(m_urlList[0].url, sp);
					}
					
					m_urlList[0].sendSprite (sp);
				}
				
				m_urlList.RemoveAt(0);
			}
			
			// At most one queued request is handled per frame.
			yield return new WaitForEndOfFrame();
		}
	}

	private class ImageURL{
		public string url;
		public SendSprite sendSprite;
		public ImageURL(string url, SendSprite sendSprite){
			this.url = url;
			this.sendSprite = sendSprite;
		}
	}
	#endregion
	
	public Sprite GetRankImage(DEF.Rank rank) {
		// The rank's integer value indexes Rank, sized to USER.UserLevel.levelSize.
		return Rank[(int)rank];
	}
}
