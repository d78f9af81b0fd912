/*
 * Tracks a life counter shown in a label, resets it to startLife in Start, and notifies the
 * delegate when Use drops it below one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Life : MonoBehaviour
{
    public ILife _delegate;
    public Text lifeLabel;

    public int startLife = 3;
    private int currentLife;

    public ILife Delegate
    {
        get
        {
            return _delegate;
        }
        set
        {
            _delegate = value;
        }
    }

    // Use this for initialization
    void Start ()
    {
        ResetLife();
    }
	
	public void Use()
    {
        currentLife--;
        lifeLabel.text = currentLife.ToString();

        // Fires on every Use while the count stays below one, so using a life after it is empty
        // notifies the delegate again; without a delegate the count simply keeps dropping.
        if(currentLife < 1 && _delegate != null)
        {
            _delegate.OnLifeEmpty();
        }
    }

    public void AddLife(int amount)
    {
        currentLife += amount;
        lifeLabel.text = currentLife.ToString();
    }

    public void ResetLife()
    {
        currentLife = startLife;
        lifeLabel.text = currentLife.ToString();
    }
}
