using UnityEngine;

// Plays the sound effects. play takes a clip number: clips[n] holds the clip BMJ_n (1 is the button click),
// and nothing plays while the sound setting (CFG.isEnableSFX) is off.
public class SEPlayer : MonoBehaviour
{
	public const int BMJ_02 = 2;	// a lost hand
	public const int BMJ_03 = 3;	// a score multiplier, the big auto sign
	public const int BMJ_07 = 7;	// a popup opens
	public const int BMJ_10 = 10;	// a won hand

	public enum SE_LIST
	{
		CHANNEL = 1,
		INVITE = 5,
	}

	public AudioClip[] clips;

	AudioSource source;

	void Awake()
	{
		source = GetComponent<AudioSource>();
		if (source == null)
			source = gameObject.AddComponent<AudioSource>();
	}

	public void play(int id)
	{
		if (!CFG.isEnableSFX || clips == null || id < 0 || id >= clips.Length || clips[id] == null)
			return;

		source.PlayOneShot(clips[id]);
	}

	public void play(SE_LIST id)
	{
		play((int)id);
	}
}
