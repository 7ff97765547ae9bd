/*
 * Plays the title music at start and ping-pongs the object's scale toward 1.1 over 1.2 s. Escape
 * calls EasySDK.CallExit.
 */
using UnityEngine;
public class ChangeScale : MonoBehaviour
{
    public AudioClip BGM_Title;
    void Start() {
        BackgroundMusicController.Instance.Play(BGM_Title);
    }
    void Update()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1f), "time", 1.2f, "looptype", "pingPong", "easetype", iTween.EaseType.linear));
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            EasySDK.CallExit();
        }
    }
}
