/// <summary>
/// Scenes by build index; 0 is the preload scene, which is never loaded by this value.
/// </summary>
public enum GameScene
{
    MainMenu = 1,
    CraneGame = 2,
    CoinPusher = 3,
    AlienWhacker = 4,
    HoopHero = 5,
    Shop = 7,
}
