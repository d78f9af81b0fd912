using UnityEngine;

/// <summary>
/// One kind of item a popper can raise; the spawner copies these values onto the Mole it creates.
/// Items that cannot return are the aliens.
/// </summary>
[System.Serializable]
public class WhackamoleItem
{
    public string key;
    public GameObject itemObject;
    public int value;
    public int hp;
    public bool canHit;
    public bool canReturn;
    public bool isLifeUp;
}
