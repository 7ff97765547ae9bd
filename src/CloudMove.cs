/*
 * While running, drifts the cloud left at 55 units per second and moves it 1600 units right once x
 * passes -600, so it loops.
 */
using UnityEngine;
public class CloudMove : MonoBehaviour
{
    void Start () {
        
    }
    void Update () {
        if (GameControl.Instance.gameState == GameState.Runing) {
            transform.Translate(Vector3.left * Time.deltaTime * 55f);
            if (transform.position.x < -600f) {
                transform.position += new Vector3(1600f, 0f, 0f);
            }
        }
    }
}
