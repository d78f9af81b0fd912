/*
 * Shows a floating coin amount. A caller picks one of four Spend or Earn variants, which moves the
 * banner under a parent at a given pose, fires the matching Animator trigger and writes the signed
 * amount into the text. The Transform overloads only read position, localRotation and localScale
 * from a target and pass them to the explicit overloads. DidFinishAnimation destroys the whole
 * GameObject, so each banner instance shows one amount and is then gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinBanner : MonoBehaviour
{
    public Animator animator;
    public Text text;
    private void Align(Transform parent, Vector3 position, Quaternion rotation, Vector3 scale)
    {
        // The parent is set first so the world position written next is kept under the new parent.
        // Scale and rotation are then written as local values relative to that parent.
        transform.SetParent(parent);
        transform.position = position;
        transform.localScale = scale;
        transform.localRotation = rotation;
    }

    public void Resize(float size)
    {
        // The float is truncated, not rounded: 17.9 gives a font size of 17.
        text.fontSize = (int)size;
    }

    public void SpendAt(Transform parent, Transform target, int moveCost)
    {
        SpendAt(parent, target.position, target.localRotation, target.localScale, moveCost);
    }

    public void EarnAt(Transform parent, Transform target, int moveCost)
    {
        EarnAt(parent, target.position, target.localRotation, target.localScale, moveCost);
    }

    public void EarnBigAt(Transform parent, Transform target, int moveCost)
    {
        EarnBigAt(parent, target.position, target.localRotation, target.localScale, moveCost);
    }

    public void SpendBigAt(Transform parent, Transform target, int moveCost)
    {
        SpendBigAt(parent, target.position, target.localRotation, target.localScale, moveCost);
    }

    public void SpendAt(Transform parent, Vector3 position, Quaternion rotation, Vector3 scale, int moveCost)
    {
        Align(parent, position, rotation, scale);
        animator.SetTrigger("Spend");
        // Spend variants prefix a minus and Earn variants a plus, so a cost of 25 shows "-25" here
        // and "+25" in the Earn variants.
        text.text = "-" + moveCost.ToString();
    }

    public void EarnAt(Transform parent, Vector3 position, Quaternion rotation, Vector3 scale, int moveCost)
    {
        Align(parent, position, rotation, scale);
        animator.SetTrigger("Earn");
        text.text = "+" + moveCost.ToString();
    }

    public void EarnBigAt(Transform parent, Vector3 position, Quaternion rotation, Vector3 scale, int moveCost)
    {
        Align(parent, position, rotation, scale);
        animator.SetTrigger("EarnBig");
        text.text = "+" + moveCost.ToString();
    }

    public void SpendBigAt(Transform parent, Vector3 position, Quaternion rotation, Vector3 scale, int moveCost)
    {
        Align(parent, position, rotation, scale);
        animator.SetTrigger("SpendBig");
        text.text = "-" + moveCost.ToString();
    }

    public void DidFinishAnimation()
    {
        Destroy(gameObject);
    }

}
