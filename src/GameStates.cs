/// <summary>
/// States held by GameController.GameState; the tests reach all five.
/// </summary>
public enum GameStates
{
    INSTRUCTIONS,
    PLAYING,
    PAUSED,
    WIN,
    GAME_OVER
}
