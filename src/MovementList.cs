/*
 * Asset holding the hoop patterns that HoopManager searches by key.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu()]
public class MovementList : ScriptableObject
{
    [SerializeField]
    private List<HoopMovement> hoopPatterns;

    public List<HoopMovement> GetPatterns()
    {
        return hoopPatterns;
    }
}
