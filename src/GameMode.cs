/// <summary>
/// Three game modes, NewGame, Continue and GameOver, valued 0 to 2.
/// </summary>
public enum GameMode
{
    NewGame,
    Continue,
    GameOver,
}
