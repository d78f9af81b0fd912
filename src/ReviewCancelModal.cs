/// <summary>
/// Confirm raises OnConfirm directly, without calling the base Confirm, and then closes the modal.
/// </summary>
public class ReviewCancelModal : BaseModal 
{
    public override void Confirm()
    {
        if (_onConfirm != null)
            _onConfirm();
        Close();
    }   
}
