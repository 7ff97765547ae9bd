/*
 * Fades a full-screen sprite to opaque black and then loads a scene: BackClick loads scene 0 and
 * TryAgain loads scene 1. Both play the coin sound first. FeedBack only plays the sound and calls
 * EasySDK.CallFeedBack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class BackToTitle : MonoBehaviour
{
    public tk2dSprite View;
    public AudioClip SE_Coin;
    void Awake() {
        View.color = new Color(0f, 0f, 0f, 0f);
    }
    public void BackClick() {
        EffectMusicController.Instance.Play(SE_Coin);
        // WaitForSeconds runs on scaled time, so at the paused timeScale of 0 the fade would never
        // advance.
        Time.timeScale = 1f;
        StartCoroutine("ChangeColor");
    }
    public void TryAgain() {
        EffectMusicController.Instance.Play(SE_Coin);
        StartCoroutine("TryChange");
    }
    public void FeedBack() {
        EffectMusicController.Instance.Play(SE_Coin);
        EasySDK.CallFeedBack();
    }
    IEnumerator ChangeColor() {
    float i = 0f;
            while (i < 1f) {
                // Alpha grows by i on each step, so it climbs 0, 0.05, 0.15, 0.30, 0.50, 0.75,
                // 1.05 and passes 1 on the seventh step, long before the loop ends.
                View.color += new Color(0f, 0f, 0f, i);
                yield return new WaitForSeconds(0.05f);
                i += 0.05f;
            }
        Application.LoadLevel(0);
    }
    IEnumerator TryChange() {
    float i = 0f;
            while (i < 1f) {
                View.color += new Color(0f, 0f, 0f, i);
                yield return new WaitForSeconds(0.05f);
                i += 0.05f;
            }
        Application.LoadLevel(1);
    }
}
