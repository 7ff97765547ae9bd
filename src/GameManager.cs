/// <summary>
/// Raises the run's start and end to every script that subscribed in its OnEnable.
/// </summary>
public static class GameManager
{
    public delegate void GameEvent();
    public static event GameEvent GameStart;
    public static event GameEvent GameOver;
    public static void TriggerGameStart() {
        if (GameStart != null) {
            GameStart();
        }
    }
    public static void TriggerGameOver() {
        if (GameOver != null) {
            GameOver();
        }
    }
}
