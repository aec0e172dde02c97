using UnityEngine;

// Plays a SoundSFX effect from clips, once or in a loop; nothing plays while the sound setting (CFG.isEnableSFX) is off.
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;

	public AudioClip[] clips;

	AudioSource source;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(this);
		}
		else if (Instance != this)
		{
			Destroy(gameObject);
			return;
		}

		source = GetComponent<AudioSource>();
		if (source == null)
			source = gameObject.AddComponent<AudioSource>();
	}

	public void PlaySound(SoundSFX sound, float volume, bool loop)
	{
		int id = (int)sound;
		if (!CFG.isEnableSFX || clips == null || id < 0 || id >= clips.Length || clips[id] == null)
			return;

		if (loop)
		{
			source.clip = clips[id];
			source.volume = volume;
			source.loop = true;
			source.Play();
		}
		else
		{
			source.PlayOneShot(clips[id], volume);
		}
	}
}
