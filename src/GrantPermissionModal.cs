/*
 * Start and Update have empty bodies, so this component does nothing at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrantPermissionModal : MonoBehaviour 
{
    void Start()
    {
    }

    void Update()
    {
    }
}
