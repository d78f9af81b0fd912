/// <summary>
/// Adds nothing to BaseModal, so the review flow uses it as a plain modal with the base behavior.
/// </summary>
public class ReviewModal : BaseModal 
{
    
}
