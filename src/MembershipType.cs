/// <summary>
/// Stored in save data as its number, so None stays 0.
/// </summary>
public enum MembershipType
{
    None,
    Bronze,
    Silver,
    Golden,
}
