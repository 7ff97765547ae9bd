/*
 * While the game is running, scrolls the background left at 40 units per second and wraps it
 * around. On a valid tap, once at least two roads exist, it also tweens 40 units left over 0.3 s.
 * It does this once per tap cycle, gated by canMove.
 */
using UnityEngine;
public class BgMove : MonoBehaviour
{
    public bool canMove = true;
    void Start () {
        
    }
    void Update () {
        // The target is taken from the position at the start of the frame, before this frame's
        // scroll.
        Vector3 nextPosition = transform.position - new Vector3(40f, 0f, 0f);
        // Shifts once per tap cycle: re-armed while the player may step again, as landing re-arms
        // the roads.
        if (Player.Instance.canMouseDown) {
            canMove = true;
        }
        if (Input.GetMouseButtonDown(0) && !Player.Instance.isPause && GameControl.Instance.gameState == GameState.Runing && Road.roadNum >= 2 && Player.Instance.isInGame && canMove) {
            iTween.MoveTo(this.gameObject, iTween.Hash("position", nextPosition, "easetype", iTween.EaseType.linear, "time", 0.3f));
            canMove = false;
        }
        if (GameControl.Instance.gameState == GameState.Runing) {
            transform.Translate(Vector3.left * Time.deltaTime * 40f);
        }
        // For example, x -1281 becomes 1279.
        if (transform.position.x <= -1280f) {
            transform.position += new Vector3(2560f, 0f, 0f);
        }
    }
}
