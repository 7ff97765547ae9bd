/*
 * Saves a mute toggle as a PlayerPrefs int, 1 for on and 0 for off, defaulting to on. OnEnable
 * applies the saved value to AudioListener.volume and the speaker icon. SoundOnOff flips both and
 * saves.
 */
using UnityEngine;
public class SoundControl : MonoBehaviour
{
    public tk2dSlicedSprite sound;
    void OnEnable() {
        if (PlayerPrefs.GetInt("13783_vol", 1) == 1) {
            AudioListener.volume = 1f;
            sound.SetSprite("title_icon_speaker_on");
        } else if (PlayerPrefs.GetInt("13783_vol", 1) == 0) {
            AudioListener.volume = 0f;
            sound.SetSprite("title_icon_speaker_off");
        }
    }
    public void SoundOnOff() {
        // These are exact float comparisons; a volume other than 0 or 1 matches neither branch, so
        // nothing changes.
        if (AudioListener.volume == 1f) {
            PlayerPrefs.SetInt("13783_vol", 0);
            AudioListener.volume = 0f;
            sound.SetSprite("title_icon_speaker_off");
        } else if (AudioListener.volume == 0f) {
            PlayerPrefs.SetInt("13783_vol", 1);
            AudioListener.volume = 1f;
            sound.SetSprite("title_icon_speaker_on");
        }
    }
}
