/*
 * Lets the player pick an item for the instaprize by pointer. Pressing or dragging raycasts into
 * the Prize layer, rim-highlights the selectable item that is hit and puts the god ray above it,
 * and releasing over an item passes it to instaprize.Use. Pointer input over UI elements is
 * ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CraneSelectLayer : MonoBehaviour
{
    public CraneInstaprizePowerup instaprize;
    public GameObject godRay;

    public new Camera camera;

    /// <summary>
    /// The one highlighted item; it is unlit before another is lit, so at most one glows.
    /// </summary>
    private CraneItem lastItem;

    #region MouseResponders
    private void OnMouseDown() {
        if (!EventSystem.current.IsPointerOverGameObject()) {
            TryHighlight();
        }
    }

    private void OnMouseDrag()
    {
        if (!EventSystem.current.IsPointerOverGameObject()) {
            TryHighlight();
        }
    }

    private void OnMouseUp()
    {
        // A release over UI keeps the highlight and god ray in place.
        if (!EventSystem.current.IsPointerOverGameObject() && lastItem) {
            UnlightObject(lastItem);
            lastItem = null;
            godRay.SetActive(false);
        }
    }

    private void TryHighlight()
    {
        Ray ray = camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // Only colliders on the Prize layer within 100 units count; a miss leaves the current
        // highlight as it is.
        bool didHit = Physics.Raycast(ray, out hit, 100f, LayerMask.GetMask("Prize"));
        if (didHit) {
            GameObject hitObject = hit.collider.gameObject;
            CraneItem item = hitObject.GetComponent<CraneItem>();
            if (item != null && item.CanSelect()) {
                if (!godRay.activeSelf) {
                    godRay.SetActive(true);
                } 

                if (lastItem) {
                    UnlightObject(lastItem);
                    lastItem = null;
                }
                lastItem = item;
                HighlightObject(lastItem);
                godRay.transform.position = item.transform.position + Vector3.up;
            }
        }
    }

    private void HighlightObject(CraneItem item)
    {
        // Renderer.materials returns this renderer's own material instances, so the rim change
        // touches only this item.
        Material[] materials = item.GetComponent<MeshRenderer>().materials;
        foreach (var material in materials) {
            material.SetColor("_RimColor", Color.white);
            material.SetFloat("_RimPower",  2f);
        }
    } 

    private void UnlightObject(CraneItem item)
    {
        Material[] materials = item.GetComponent<MeshRenderer>().materials;
        foreach (var material in materials) {
            material.SetColor("_RimColor", Color.black);
            material.SetFloat("_RimPower",  6f);
        }      
    }


    /// <summary>
    /// Unity calls this only when the press and the release happen on the same collider. The god
    /// ray is hidden even when the ray misses, but the highlight is cleared only on a hit.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        if (!EventSystem.current.IsPointerOverGameObject()) {
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            bool didHit = Physics.Raycast(ray, out hit, 100f, LayerMask.GetMask("Prize"));
            if (didHit) {
                GameObject hitObject = hit.collider.gameObject;
                CraneItem item = hitObject.GetComponent<CraneItem>();
                if (item != null && item.CanSelect()) {
                    instaprize.Use(item);
                }
                if (lastItem) {
                    UnlightObject(lastItem);
                    lastItem = null;
                }
                
            }
            godRay.SetActive(false);
        }
    }
    #endregion
}
