/// <summary>
/// Enumerates the game's phases, from waiting to start through input handling, pause and game over.
/// </summary>
public enum GameSate {
    WaittingStart,
    WaittingInput,
    ProcessingInput,
    Pause,
    GameOver
}
