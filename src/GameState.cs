/// <summary>
/// Three states of a run: Runing, Pause and Ending.
/// </summary>
public enum GameState
{
    Runing,
    Pause,
    Ending
}
