/*
 * Makes this object's sprite blink forever: its alpha drops by 0.1 every 0.1 s, then snaps back to
 * opaque white once it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ChangeHelp : MonoBehaviour
{
    tk2dSprite Title;
    void Start () {
        Title = GetComponent<tk2dSprite>();
        StartCoroutine("TitleChange");
    }
    void Update () {
        
    }
    IEnumerator TitleChange() {
    while (true) {
                if (Title.color.a > 0f) {
                    Title.color -= new Color(0f, 0f, 0f, 0.1f);
                    yield return new WaitForSeconds(0.1f);
                }
                // The reset branch does not yield, but the next pass always finds alpha 1 and
                // waits, so the loop never spins without yielding.
                if (Title.color.a <= 0f) {
                    Title.color = new Color(1f, 1f, 1f, 1f);
                }
            }
    }
}
