/*
 * Switches the scene between normal lighting and an "on fire" look. SetToOnFire turns the main
 * light off and swaps each renderer to the emissive material at the same index. SetOff starts a
 * per-frame fade in Update that raises the intensity toward 4 at fadeSpeed per second and puts the
 * normal materials back. The fade stops once the intensity reaches exactly 4.
 */
using UnityEngine;

public class LightManager : MonoBehaviour {

    public Light mainLight;
    public Renderer[] rends;
    public Material[] normalMats;
    public Material[] emissiveMats;
    public float fadeSpeed;
    private bool _setOff;

    public void SetOff()
    {
        _setOff = true;
    }

    public void SetToDefault()
    {
        // MoveTowards reaches exactly 4, so this equality ends the fade.
        if(mainLight.intensity == 4)
        {
            _setOff = false;
            return;
        }
        mainLight.intensity = Mathf.MoveTowards(mainLight.intensity, 4f, fadeSpeed * Time.deltaTime);
        for (int i = 0; i < rends.Length; i++)
        {
            // Material arrays are matched to rends by index and need at least as many entries.
            rends[i].material = normalMats[i];
            DynamicGI.UpdateMaterials(rends[i]);
        }
    }

    public void SetToOnFire()
    {
        mainLight.intensity = 0f;
        for (int i = 0; i < rends.Length; i++)
        {
            rends[i].material = emissiveMats[i];
            DynamicGI.UpdateMaterials(rends[i]);
        }
    }

    void Update()
    {
        if (_setOff)
        {
            
            SetToDefault();
        }
    }
}
