/*
 * Crane item with a coin value. It can be reserved so it cannot be selected, and it can tint the
 * emission colour of every material on its child mesh renderers.
 */
using UnityEngine;

public class CraneItem : BaseItem {
	public int coinValue;
	
	public Vector3 startScale;

    private MeshRenderer[] meshRenderers;
    private bool isReserved;

    public void SetReserve(bool shouldReserve) {
        isReserved = shouldReserve;
    }

    public bool CanSelect() {
        return !isReserved;
    }

	private void Start() {
		// Captured in Start, so it records the scale the object had when it first became active.
		startScale = transform.localScale;
		meshRenderers = GetComponentsInChildren<MeshRenderer>();
	}

    /// <summary>
    /// Needs Start to have run first, because meshRenderers is only filled there.
    /// </summary>
    public void SetEmissionColor(Color targetEmission) {
        foreach (MeshRenderer rend in meshRenderers) {
            foreach (Material mat in rend.materials) {
                mat.SetColor("_EmissionColor", targetEmission);
            }
        }
    }
}
