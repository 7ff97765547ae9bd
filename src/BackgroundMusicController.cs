using UnityEngine;
/// <summary>
/// Loops one background track, switching to the clip each Play names; made on first use and kept
/// across scene loads.
/// </summary>
public class BackgroundMusicController : MonoBehaviour
{
    static BackgroundMusicController instance;
    AudioSource source;
    public static BackgroundMusicController Instance {
        get {
            if (instance == null) {
                GameObject keeper = new GameObject("BackgroundMusicController");
                DontDestroyOnLoad(keeper);
                instance = keeper.AddComponent<BackgroundMusicController>();
                instance.source = keeper.AddComponent<AudioSource>();
                instance.source.loop = true;
            }
            return instance;
        }
    }
    public void Play(AudioClip clip) {
        source.clip = clip;
        source.Play();
    }
}
