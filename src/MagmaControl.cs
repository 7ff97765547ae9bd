/*
 * Spawns hazards between GameStart and GameOver. The coroutine alternates the two prefabs every
 * four seconds and places each at x 370 with a random y up to 100 above maPos. Handlers are added
 * in OnEnable and removed in OnDisable; a new delegate for the same target and method compares
 * equal, so removal works.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class MagmaControl : MonoBehaviour
{
    public Transform magma1Prefab;
    public Transform magma2Prefab;
    public Transform maPos;
    float waitTime = 4f;
    void OnEnable() {
        GameManager.GameStart += new GameManager.GameEvent(GameStart);
        GameManager.GameOver += new GameManager.GameEvent(GameOver);
    }
    void OnDisable() {
        GameManager.GameStart -= new GameManager.GameEvent(GameStart);
        GameManager.GameOver -= new GameManager.GameEvent(GameOver);
    }
    private void GameStart() {
        StartCoroutine("CreatMagma");
    }
    private void GameOver() {
        // Stopping by the string name halts the coroutine that was started with that same string
        // in GameStart.
        StopCoroutine("CreatMagma");
    }
    IEnumerator CreatMagma() {
        int index = 1;
        while (true) {
            // Float Random.Range includes both ends, so with maPos at y 0 the hazard lands
            // anywhere from 0 to 100.
            float y = UnityEngine.Random.Range(maPos.position.y, maPos.position.y + 100f);
            Vector3 magmaPosition = new Vector3(370f, y, 0f);
            // The first hazard appears immediately at game start, and each later one comes after
            // the wait, toggling 1, 2, 1.
            switch (index) {
            case 1:
                Instantiate(magma1Prefab, magmaPosition, Quaternion.identity);
                index = 2;
                yield return new WaitForSeconds(waitTime);
                break;
            case 2:
                Instantiate(magma2Prefab, magmaPosition, Quaternion.identity);
                index = 1;
                yield return new WaitForSeconds(waitTime);
                break;
            }
        }
    }
}
