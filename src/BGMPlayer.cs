using UnityEngine;

// Plays the scene's music in a loop. It starts with the scene when the sound setting (CFG.isEnableSFX) is on;
// the settings panel and the room menu turn it on and off.
public class BGMPlayer : MonoBehaviour
{
	public static BGMPlayer player;

	public AudioClip music;

	AudioSource source;

	void Awake()
	{
		player = this;

		source = GetComponent<AudioSource>();
		if (source == null)
			source = gameObject.AddComponent<AudioSource>();
		source.loop = true;
	}

	void Start()
	{
		if (CFG.isEnableSFX)
			startMusic();
	}

	public void startMusic()
	{
		source.clip = music;
		if (!source.isPlaying)
			source.Play();
	}

	public void stopMusic()
	{
		source.Stop();
	}
}
