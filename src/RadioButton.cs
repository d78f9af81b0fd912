/*
 * Selection flag whose setter also shows or hides the indicator object to match.
 */
using UnityEngine;

public class RadioButton : MonoBehaviour
{
    public GameObject _selectedIndicator;

    private bool _selected;

    public bool Selected
    {
        get
        {
            return _selected;
        }
        set
        {
            _selected = value;
            _selectedIndicator.SetActive(_selected);
        }
    }
}
