/*
 * Tab button with two visual states. Select shows the selected object and applies the selected
 * title color. Deselect restores the normal object and color. Both set the same three things, so
 * either call fully defines the state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopGroupTab : MonoBehaviour {
	public Text title;
	public Color selectedColor;
	public Color normalColor;

	public GameObject selectedGameObject;
	public GameObject normalGameObject;

	public void Select() {
		selectedGameObject.SetActive(true);
		normalGameObject.SetActive(false);
		title.color = selectedColor;
	}

	public void Deselect() {
		selectedGameObject.SetActive(false);
		normalGameObject.SetActive(true);
		title.color = normalColor;
	}
}
