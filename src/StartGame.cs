/*
 * Starts play from the title: the first StartClick plays the coin sound and fades a sprite to
 * opaque, then loads scene 1. canDown ignores later clicks so the fade is not started twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class StartGame : MonoBehaviour
{
    public tk2dSprite View;
    public AudioClip SE_Coin;
    bool canDown = true;
    void Awake() {
        View.color = new Color(0f, 0f, 0f, 0f);
    }
    public void StartClick() {
        if (canDown) {
            StartCoroutine("ChangeColor");
            EffectMusicController.Instance.Play(SE_Coin);
            canDown = false;
        }
    }
    IEnumerator ChangeColor() {
    float i = 0f;
            while (i < 1f) {
                View.color += new Color(0f, 0f, 0f, i);
                yield return new WaitForSeconds(0.05f);
                i += 0.05f;
            }
        Application.LoadLevel(1);
    }
}
