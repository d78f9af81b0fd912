/*
 * Outcome of a login: success, failure, or cancellation by the player.
 */
namespace PocketArcade
{
    public enum LoginResult
    {
        Success,
        Failed,
        Cancelled,
    }
}
