// The sound effects SoundManager plays; a value is the number of its clip in SoundManager.clips,
// chosen per button in the scene (UI_ButtonSound.sound).
public enum SoundSFX
{
}
