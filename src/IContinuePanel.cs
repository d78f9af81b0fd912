/// <summary>
/// The panel a ContinueHandler refreshes each time it offers a continue.
/// </summary>
public interface IContinuePanel
{
    void UpdateInfo();
}
