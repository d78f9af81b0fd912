//Sets the normal map of a metal material to either be checked or not.
//This controls whether or not realtime reflection should occur or not to save performance.

using UnityEngine;

public class MaterialToggler : MonoBehaviour
{
    [SerializeField]
    private Material[] materials;
    bool isOn;

    public float OffHeight;
    public float OnHeight = 1;
    public void Toggle()
    {
        // Starts off, so the first call applies OnHeight. The materials are shared assets, so
        // every renderer using them changes.
        isOn = !isOn;
        if (isOn)
        {
            foreach (Material material in materials)
            {
                material.SetFloat("_BumpScale", OnHeight);
            }
        }
        else
        {

            foreach (Material material in materials)
            {
                material.SetFloat("_BumpScale", OffHeight);
            }
        }
    }
}
