/*
 * Opens a help panel with the coin sound and disables this object's collider plus the sound and
 * start colliders, so taps can't reach them. A mouse release while the panel is visible hides it
 * and re-enables all three.
 */
using UnityEngine;
public class Help : MonoBehaviour
{
    public Transform HelpView;
    public AudioClip SE_Coin;
    public BoxCollider sound;
    public BoxCollider start;
    public void NeedHelp() {
        HelpView.gameObject.SetActive(true);
        EffectMusicController.Instance.Play(SE_Coin);
        gameObject.GetComponent<BoxCollider>().enabled = false;
        sound.enabled = false;
        start.enabled = false;
    }
    void Update () {
        if (HelpView.gameObject.activeSelf && Input.GetMouseButtonUp(0)) {
            HelpView.gameObject.SetActive(false);
            gameObject.GetComponent<BoxCollider>().enabled = true;
            sound.enabled = true;
            start.enabled = true;
        }
    }
}
