/// <summary>
/// Receives the items of type T that enter a CollectArea.
/// </summary>
public interface ICollectArea<T> where T : BaseItem
{
    void DidCollectItem(T item);
}
