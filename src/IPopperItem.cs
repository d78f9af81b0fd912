/// <summary>
/// An item that a popper raises and that can be hit.
/// </summary>
public interface IPopperItem
{
    int Score { get; set; }
    bool IsLifeUp { get; set; }
    int HP { get; set; }
    bool CanHit { get; set; }
    bool CanReturn { get; set; }
    bool IsEnemy { get; }
}
