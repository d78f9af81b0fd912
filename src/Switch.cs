/*
 * Two-state slider switch: value 0 shows the off label and off handle, value 1 the on handle.
 */
using UnityEngine;
using UnityEngine.UI;

public class Switch : MonoBehaviour
{
    public Slider slider;
    public GameObject offText;
    public Image handleImage;
    public Sprite handleOff;
    public Sprite handleOn;

    public void Toggle(float value)
    {
        slider.value = value;
        offText.SetActive(value == 0);
        handleImage.sprite = value == 0 ? handleOff : handleOn;
        handleImage.SetNativeSize();
    }

    public void OnHandleClick()
    {
        // Flips the value: 1 becomes 0 and 0 becomes 1.
        Toggle(Mathf.Abs(slider.value - 1));
    }
}
