using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating points label.
/// </summary>
public class Point : MonoBehaviour {
    public Text pointText;

    public void SetPoint(int point) {
        // The "+0" format adds a plus to positive numbers. For example, 15 gives "+15" and 0 gives
        // "+0".
        pointText.text = point.ToString("+0");
    }
}
