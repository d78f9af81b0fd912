/// <summary>
/// Receives the trigger events a CollisionForwarder passes on.
/// </summary>
public interface ICollisionForwarder
{
    void OnColliderTriggerEnter(CollisionPair pair);
    void OnColliderTriggerExit(CollisionPair pair);
    void OnColliderTriggerStay(CollisionPair pair);
}
