/// <summary>
/// Settings of one round; the hole and alien counts are drawn between min and max, both included.
/// </summary>
[System.Serializable]
public class WhackamoleRound
{
    public int roundNo;
    public float roundTime;
    public int minHoles;
    public int maxHoles;
    public int minAlienCount;
    public int maxAlienCount;
}
