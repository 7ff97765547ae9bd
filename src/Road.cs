/*
 * Each road falls until the first tap while running, then stays put. On that tap it compares its
 * height with the last landing height to set goonGame, and from the third road on it shifts 158
 * left with the world. The static fields are shared by all roads: roadNum counts spawns and sets
 * fall speed, nowPosition holds whichever road updated last, and lastPosition is written by
 * Player. The Finish trigger ends the round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Road : MonoBehaviour
{
    public static int roadNum = 0;
    /// <summary>
    /// Every road overwrites this at the start of its Update; Player reads whatever was written
    /// last.
    /// </summary>
    public static Vector3 nowPosition;
    public static Vector3 lastPosition;
    Player player;
    float speed = 250f;
    bool isFall = true;
    bool isOver;
    public bool goonGame = true;
    public bool canMove = true;
    void OnEnable() {
        GameManager.GameStart += new GameManager.GameEvent(gameStart);
        GameManager.GameOver += new GameManager.GameEvent(gameOver);
    }
    void OnDisable() {
        GameManager.GameStart -= new GameManager.GameEvent(gameStart);
        GameManager.GameOver -= new GameManager.GameEvent(gameOver);
    }
    private void gameStart() {
        speed = 250f;
        // Update overwrites speed on every frame.
        isOver = false;
    }
    private void gameOver() {
        // Cancels a pending TriggerFinish so it cannot raise GameOver after GameOver has already
        // been raised.
        StopAllCoroutines();
    }
    void Start() {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        isOver = false;
        goonGame = true;
    }
    void Update() {
        nowPosition = transform.position;
        Vector3 nextPosition = nowPosition - new Vector3(158f, 0f, 0f);
        if (isFall) {
            // Integer division raises speed by 10 every 5 roads: roadNum 12 gives t 2 and a speed
            // of 270.
            int t = roadNum / 5;
            speed = t * 10 + 250;
            transform.Translate(Vector3.down * speed * Time.deltaTime);
        } else {
            transform.Translate(Vector3.zero);
        }
        if (Input.GetMouseButtonDown(0) && !player.isPause && GameControl.Instance.gameState == GameState.Runing) {
            // isFall is never set back to true, so once frozen a road stays frozen.
            isFall = false;
            // nowPosition was set to this road's position at the top of this Update, so the
            // comparison is about this road.
            isDie();
            if (Player.Instance.isInGame && canMove && roadNum >= 2) {
                iTween.MoveTo(this.gameObject, iTween.Hash("position", nextPosition, "easetype", iTween.EaseType.linear, "time", 0.3f));
                canMove = false;
            }
        }
        if (!goonGame) {
            // Uses exact float equality of x, and isOver keeps it to a single GameOver.
            if (player.transform.position.x == nowPosition.x) {
                if (!isOver) {
                    GameManager.TriggerGameOver();
                    isOver = true;
                }
            }
        }
        // roadNum is not decremented here, so it keeps counting every road spawned.
        if (transform.position.x <= -390f) {
            Destroy(this.gameObject);
        }
    }
    void isDie() {
        // Example with lastPosition y at 232: a road at 250 is higher and sets goonGame false,
        // while a road at 200 sets it true.
        if (nowPosition.y > lastPosition.y) {
            goonGame = false;
        }
        if (nowPosition.y <= lastPosition.y) {
            goonGame = true;
        }
    }
    void OnTriggerEnter2D(Collider2D other) {
        // Blocks taps, ends the round, walks the player off, then raises GameOver after the 0.3 s
        // walk.
        if (other.tag == "Finish") {
            player.canMouseDown = false;
            GameControl.Instance.gameState = GameState.Ending;
            player.DieAnimation();
            StartCoroutine("TriggerFinish");
        }
    }
    IEnumerator TriggerFinish() {
        yield return new WaitForSeconds(0.3f);
        GameManager.TriggerGameOver();
    }
}
