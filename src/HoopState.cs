/// <summary>
/// A hoop's state: Stopped, Started or Paused, valued 0 to 2.
/// </summary>
public enum HoopState
{
    Stopped,
    Started,
    Paused,
}
