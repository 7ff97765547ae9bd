/*
 * Drives the player's step loop. A tap while Runing, with canMouseDown set and outside the
 * top-left pause area, plays the move animation and footsteps and tweens for 0.3 s. Then isDie
 * drops the player onto the Road held in the road field if that road allows it. A "Change" trigger
 * adds 5 points, re-arms every road, asks RoadControl for a new road through isRoadNeedFall and
 * re-enables taps 0.2 s later. Any other trigger raises GameOver, which drops the player, plays
 * the death effect and bounces the ending panel in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Player : MonoBehaviour
{
    public int nowscore;
    public static Player Instance;
    public bool isInGame = true;
    public bool canMouseDown = true;
    public bool isRoadNeedFall;
    public bool isPause;
    public Road road;
    public GameObject EndingView;
    public tk2dTextMesh Score;
    /// <summary>
    /// Both fall speeds are in units per second; each tween time is distance divided by speed.
    /// </summary>
    float fallspeed = 500f;
    float dieFallSpeed = 500f;
    bool isEndingShown;
    tk2dSpriteAnimator playerAnimation;
    GameObject[] allRoads;
    public AudioClip SE_Foot_L;
    public AudioClip SE_Foot_R;
    public AudioClip BGM_InGame;
    public AudioClip SE_Death;
    public AudioClip SE_Fall;
    public AudioClip SE_Stop;
    public AudioClip BGM_Result;
    void Awake() {
        nowscore = 0;
        Instance = this;
        isRoadNeedFall = false;
        playerAnimation = GetComponent<tk2dSpriteAnimator>();
        BackgroundMusicController.Instance.Play(BGM_InGame);
        // This starting landing height is what Road.isDie compares the first road against.
        Road.lastPosition = new Vector3(-250f, 232f, 0f);
    }
    void OnEnable() {
        GameManager.GameStart += new GameManager.GameEvent(GameStart);
        GameManager.GameOver += new GameManager.GameEvent(GameOver);
    }
    void OnDisable() {
        GameManager.GameStart -= new GameManager.GameEvent(GameStart);
        GameManager.GameOver -= new GameManager.GameEvent(GameOver);
    }
    private void GameStart() {
        isEndingShown = false;
        nowscore = 0;
        playerAnimation.Play("Stay");
        isRoadNeedFall = true;
        // Parks the ending panel above the screen; GameOver tweens it back to y 0.
        EndingView.transform.position = new Vector3(0f, 1200f, -1f);
    }
    private void GameOver() {
        isInGame = false;
        StartCoroutine("Die");
        GameControl.Instance.gameState = GameState.Ending;
        // The panel's delay follows the drop height: at y 233 it is (233 + 267) / 500 + 0.38 =
        // 1.38 s.
        iTween.MoveTo(EndingView, iTween.Hash("y", 0, "easetype", iTween.EaseType.easeOutBounce, "time", 1f, "delay", 0.38f + (transform.position.y + 267f) / dieFallSpeed));
        BackgroundMusicController.Instance.Play(BGM_Result);
    }
    void Update () {
        // Refreshed every frame so OnTriggerEnter2D can reach every current road.
        allRoads = GameObject.FindGameObjectsWithTag("Road");
        Vector3 nowPosition = this.gameObject.transform.position;
        Vector3 nextPosition = new Vector3(nowPosition.x + 158f, nowPosition.y, nowPosition.z);
        // A press at world x at or below -180 and y at or above 380 counts as the pause area, so
        // it is not taken as a step.
        if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x <= -180f) {
            if (Camera.main.ScreenToWorldPoint(Input.mousePosition).y >= 380f) {
                isPause = true;
            } else {
                isPause = false;
            }
        } else {
            isPause = false;
        }
        if (GameControl.Instance.gameState == GameState.Runing && canMouseDown && Input.GetMouseButtonDown(0) && !isPause) {
            canMouseDown = false;
            isInGame = true;
            // For the first two roads the player walks 158 right. After that it tweens to its own
            // position, standing still for the same 0.3 s while roads and background shift 158
            // left, so isDie fires on the same timing.
            if (Road.roadNum < 2) {
                playerAnimation.Play("Move");
                StartCoroutine("MoveSound");
                iTween.MoveTo(this.gameObject, iTween.Hash("position", nextPosition, "easetype", iTween.EaseType.linear, "time", 0.3f, "oncomplete", "isDie"));
            } else if (Road.roadNum >= 2) {
                playerAnimation.Play("Move");
                StartCoroutine("MoveSound");
                iTween.MoveTo(this.gameObject, iTween.Hash("position", transform.position, "easetype", iTween.EaseType.linear, "time", 0.3f, "oncomplete", "isDie"));
            }
        }
        Score.text = nowscore + string.Empty;
    }
    void isDie() {
        // goonGame is set by Road.isDie on the tap that started this move.
        if (road.goonGame) {
            playerAnimation.Play("Fall");
            // Lands 40 above the road at 500 units per second: from y 232 onto a road at 32 the
            // drop takes 0.4 s.
            iTween.MoveTo(this.gameObject, iTween.Hash("y", Road.nowPosition.y + 40f, "easetype", iTween.EaseType.linear, "time", (transform.position.y - Road.nowPosition.y) / fallspeed, "oncomplete", "ChangeToStay"));
        }
    }
    void ChangeToStay() {
        EffectMusicController.Instance.Play(SE_Stop);
        playerAnimation.Play("Stay");
        // Recording this landing height means the next road must not sit higher than it.
        Road.lastPosition = Road.nowPosition;
    }
    IEnumerator Die() {
        playerAnimation.Play("Die");
        iTween.MoveTo(this.gameObject, iTween.Hash("y", -430f, "easetype", iTween.EaseType.linear, "time", (transform.position.y + 430f) / dieFallSpeed));
        // The wait matches the drop tween: from y 70 it is (70 + 430) / 500 = 1.0 s.
        yield return new WaitForSeconds((transform.position.y + 430f) / dieFallSpeed);
        playerAnimation.Play("Effect");
        EffectMusicController.Instance.Play(SE_Death);
        yield return new WaitForSeconds(0.4f);
        // GameOver can be raised from the Player and Road triggers and from Road's own checks, so
        // this guard keeps Show to once per round.
        if (!isEndingShown) {
            isEndingShown = true;
            Ending.Instance.Show(nowscore);
        }
    }
    /// <summary>
    /// Road calls this on the Finish trigger; the walk has no oncomplete, so isDie does not run.
    /// </summary>
    public void DieAnimation() {
        Vector3 nextPosition = transform.position + new Vector3(158f, 0f, 0f);
        playerAnimation.Play("Move");
        StartCoroutine("MoveSound");
        iTween.MoveTo(this.gameObject, iTween.Hash("position", nextPosition, "easetype", iTween.EaseType.linear, "time", 0.3f));
    }
    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Change") {
            StartCoroutine("OpenMouseDown");
            isRoadNeedFall = true;
            nowscore += 5;
            // Re-arming canMove lets each road shift once on the next tap.
            foreach (var aRoad in allRoads) {
                Road rd = aRoad.GetComponent<Road>();
                rd.canMove = true;
            }
        } else {
            GameManager.TriggerGameOver();
        }
    }
    IEnumerator OpenMouseDown() {
        yield return new WaitForSeconds(0.2f);
        canMouseDown = true;
    }
    IEnumerator MoveSound() {
        // Two left and right pairs 0.04 s apart take 0.16 s, which fits inside the 0.3 s move.
        for (int i = 0; i < 2; i++) {
            EffectMusicController.Instance.Play(SE_Foot_L);
            yield return new WaitForSeconds(0.04f);
            EffectMusicController.Instance.Play(SE_Foot_R);
            yield return new WaitForSeconds(0.04f);
        }
    }
}
