using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating points label.
/// </summary>
public class Point : MonoBehaviour {
    public Text pointText;

    public void SetPoint(int point) {
        // The "+0;-0" format adds a plus to positive numbers and only a minus to negative ones. For
        // example, 15 gives "+15", 0 gives "+0" and -5 gives "-5".
        pointText.text = point.ToString("+0;-0");
    }
}
