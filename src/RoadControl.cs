/*
 * Spawns one road each time Player sets isRoadNeedFall while Runing, then clears the flag. Start
 * resets the shared roadNum and places the spawner. The first two roads appear at the spawner,
 * which steps 158 right after each one. After that the spawner stays put and each road appears 158
 * left of it, since the world shifts left on each tap.
 */
using UnityEngine;
public class RoadControl : MonoBehaviour
{
    public Road roadPrefab;
    Vector3 nextPosition;
    Player player;
    void OnEnable() {
        GameManager.GameStart += new GameManager.GameEvent(gameStart);
        GameManager.GameOver += new GameManager.GameEvent(gameOver);
    }
    void OnDisable() {
        GameManager.GameStart -= new GameManager.GameEvent(gameStart);
        GameManager.GameOver -= new GameManager.GameEvent(gameOver);
    }
    private void gameStart() {
    }
    private void gameOver() {
    }
    void Start () {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        transform.localPosition = new Vector3(-92f, 10f, 0f);
        Road.roadNum = 0;
    }
    void Update () {
        if (player.isRoadNeedFall && GameControl.Instance.gameState == GameState.Runing) {
            // From spawner x0: road 1 at x0, road 2 at x0 + 158, and from then on the spawner sits
            // at x0 + 316, so roads spawn at x0 + 158.
            if (Road.roadNum <= 1) {
                Instantiate(roadPrefab, this.transform.position, Quaternion.identity);
                Road.roadNum++;
                transform.position += new Vector3(158f, 0f, 0f);
            } else if (Road.roadNum > 1) {
                nextPosition = transform.position - new Vector3(158f, 0f, 0f);
                Instantiate(roadPrefab, nextPosition, Quaternion.identity);
                Road.roadNum++;
            }
            player.isRoadNeedFall = false;
        }
    }
}
