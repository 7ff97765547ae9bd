using UnityEngine;
/// <summary>
/// Plays each sound effect once over whatever plays; made on first use and kept across scene loads.
/// </summary>
public class EffectMusicController : MonoBehaviour
{
    static EffectMusicController instance;
    AudioSource source;
    public static EffectMusicController Instance {
        get {
            if (instance == null) {
                GameObject keeper = new GameObject("EffectMusicController");
                DontDestroyOnLoad(keeper);
                instance = keeper.AddComponent<EffectMusicController>();
                instance.source = keeper.AddComponent<AudioSource>();
            }
            return instance;
        }
    }
    public void Play(AudioClip clip) {
        source.PlayOneShot(clip);
    }
}
