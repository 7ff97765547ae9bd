/*
 * Pauses and resumes play. PauseGame acts only while Runing: it zeroes timeScale, sets the Pause
 * state, slides the pause view to x 0 and disables the pause button. BackToGame undoes each step,
 * but only from Pause. Between rounds the view sits at x -1000, and the button is enabled only
 * from GameStart until GameOver.
 */
using UnityEngine;
public class Pause : MonoBehaviour
{
    public Transform PauseView;
    public BoxCollider PauseButton;
    public AudioClip SE_Coin;
    void Start() {
        PauseButton.enabled = false;
        PauseView.position = new Vector3(-1000f, 0f, -1f);
    }
    void OnEnable() {
        GameManager.GameStart += new GameManager.GameEvent(gameStart);
        GameManager.GameOver += new GameManager.GameEvent(gameOver);
    }
    void OnDisable() {
        GameManager.GameStart -= new GameManager.GameEvent(gameStart);
        GameManager.GameOver -= new GameManager.GameEvent(gameOver);
    }
    private void gameStart() {
        PauseView.position = new Vector3(-1000f, 0f, -1f);
        PauseButton.enabled = true;
    }
    private void gameOver() {
        PauseButton.enabled = false;
    }
    public void PauseGame() {
        if (GameControl.Instance.gameState == GameState.Runing) {
            EffectMusicController.Instance.Play(SE_Coin);
            // A timeScale of 0 halts deltaTime-based motion and WaitForSeconds until BackToGame
            // restores 1.
            Time.timeScale = 0f;
            GameControl.Instance.gameState = GameState.Pause;
            PauseView.position = new Vector3(0f, 0f, -1f);
            PauseButton.enabled = false;
            // Clearing isInGame stops Road and BgMove from shifting on a tap until Player's tap
            // handling sets it true again.
            Player.Instance.isInGame = false;
        }
    }
    public void BackToGame() {
        if (GameControl.Instance.gameState == GameState.Pause) {
            EffectMusicController.Instance.Play(SE_Coin);
            Time.timeScale = 1f;
            GameControl.Instance.gameState = GameState.Runing;
            PauseView.position = new Vector3(-1000f, 0f, -1f);
            PauseButton.enabled = true;
        }
    }
}
