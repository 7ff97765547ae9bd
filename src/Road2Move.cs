/*
 * Moves a scenery piece 158 left over 0.3 s on each valid tap once more than one road exists,
 * matching Road's step, and destroys it past x -390. Unlike BgMove, it is gated on
 * Player.canMouseDown rather than a flag of its own.
 */
using UnityEngine;
public class Road2Move : MonoBehaviour
{
    void Start() {
        
    }
    void Update() {
        Vector3 nextPosition = transform.position - new Vector3(158f, 0f, 0f);
        if (Input.GetMouseButtonDown(0) && !Player.Instance.isPause && GameControl.Instance.gameState == GameState.Runing && Road.roadNum > 1 && Player.Instance.canMouseDown) {
            iTween.MoveTo(this.gameObject, iTween.Hash("position", nextPosition, "easetype", iTween.EaseType.linear, "time", 0.3f));
        }
        if (transform.position.x <= -390f) {
            Destroy(this.gameObject);
        }
    }
}
