/// <summary>
/// Contract with one notification, OnLifeEmpty, taking no arguments and returning nothing.
/// </summary>
public interface ILife
{
    void OnLifeEmpty();
}
