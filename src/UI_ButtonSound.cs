/*
 * Plays the chosen sound effect whenever the Button on the same object is clicked; Awake needs
 * that Button to exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ButtonSound : MonoBehaviour
{
    Button button;   
    public SoundSFX sound;

    void Awake()
    {
        button = gameObject.GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        SoundManager.Instance.PlaySound(sound, 1.0f, false);
    }

}
