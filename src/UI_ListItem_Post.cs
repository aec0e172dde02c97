/*
 * Post row. Bind truncates the name to 10 characters and the message to 12, shows elapsed time,
 * requests the profile picture and shows the new badge when check is PostCheck.NO. ShowPost opens
 * the post through UIManager, sends ReqCheckPost with 2 and hides the badge locally without
 * waiting for a reply.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ListItem_Post : MonoBehaviour {

	public Image m_profile;
	public Text m_name;
	public Text m_title;
	public Text m_time;
	public Image m_new;

	public Post m_post;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Bind(Post post)
	{
		m_post = post;

		m_name.text = post.name.Length > 10 ? post.name.Substring(0, 10) + "..." : post.name;
		m_title.text = post.message.Length > 12 ? post.message.Substring(0, 12) + "..." : post.message;
		m_time.text = UTIL.GetPassTime(post.messageTime);

		ImageManager.Instance.GetImageOfURL(m_post.picture, ReceiveProfile);

		if (post.check == (int)USER.PostCheck.NO) {
			m_new.gameObject.SetActive(true);
		} else {
			m_new.gameObject.SetActive(false);
		}
	}
	
	void ReceiveProfile(Sprite sp)
	{
		// Returns if the Image is gone; a null sprite leaves the current sprite in place.
		if (m_profile == null)
		{
			return;
		}
		
		if (sp != null)
		{
			m_profile.sprite = sp;
		}
	}
	
	public void ShowPost()
	{
		UIManager.Instance.Post (m_post);
		ProcessManager.Instance.ReqCheckPost(m_post.GetUUID(), 2, null);
		m_new.gameObject.SetActive(false);
	}
}
