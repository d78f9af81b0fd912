/*
 * Row for one cloud-sync save choice, showing its coins and timestamp; Selected drives both a
 * RadioButton and an indicator sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudSyncDataItem : MonoBehaviour
{
    public Image _selectedIndicator;
    public Sprite _selectedImage;
    public Sprite _unselectedImage;
    public RadioButton _button;
    public Text coinsText;
    public Text timestamp;

    /// <summary>
    /// Setting it also swaps the indicator sprite and resizes the image to that sprite.
    /// </summary>
    public bool Selected
    {
        get
        {
            return _button.Selected;
        }
        set
        {
            _button.Selected = value;

            if (value)
            {
                _selectedIndicator.sprite = _selectedImage;
            }
            else
            {
                _selectedIndicator.sprite = _unselectedImage;
            }

            _selectedIndicator.SetNativeSize();
        }
    }

    public void SetData(CloudSyncData data)
    {
        // Null data leaves the texts unchanged.
        if (data != null)
        {
            coinsText.text = data.Coins.ToString();
            // Date as dd-MM-yy over a 24-hour time.
            var dateText = string.Format("{0:dd-MM-yy}", data.Timestamp);
            var timeText = string.Format("{0:HH:mm:ss}", data.Timestamp);
            timestamp.text = dateText + "\n" + timeText;
        }
    }
}
