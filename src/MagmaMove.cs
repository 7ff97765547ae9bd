/*
 * Moves the hazard left at 60 units per second while running, and destroys it once x passes -390,
 * whether or not the game is running.
 */
using UnityEngine;
public class MagmaMove : MonoBehaviour
{
    float speed = 60f;
    void Start () {
        
    }
    void Update () {
        if (GameControl.Instance.gameState == GameState.Runing) {
            transform.Translate(Vector3.left * speed * Time.deltaTime);
        }
        if (transform.position.x < -390f) {
            Destroy(this.gameObject);
        }
    }
}
