/*
 * Holds the shared game state, which is Ending until the help panel is dismissed. Releasing the
 * mouse while MainHelp is visible hides it, sets Runing and raises GameStart for the player,
 * roads, pause and magma components. Escape calls EasySDK.CallExit.
 */
using UnityEngine;
public class GameControl : MonoBehaviour
{
    public static GameControl Instance;
    public Transform MainHelp;
    public GameState gameState = GameState.Ending;
    
    void Awake() {
        Instance = this;
    }
    void Update () {
        if (MainHelp.gameObject.activeSelf && Input.GetMouseButtonUp(0)) {
            MainHelp.gameObject.SetActive(false);
            gameState = GameState.Runing;
            GameManager.TriggerGameStart();
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            EasySDK.CallExit();
        }
    }
}
