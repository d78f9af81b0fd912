/*
 * Modal with no behaviour of its own beyond BaseModal.
 */
using UnityEngine;

public class RemoveAdsModal : BaseModal
{
    void Start()
    {
    }

    void Update()
    {
    }
}
