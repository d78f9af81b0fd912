using UnityEngine;
using System;
using UnityEngine.Events;

/// <summary>
/// Re-raises Unity's joint-break message as a serializable UnityEvent carrying the break force.
/// </summary>
public class JointBreakForwarder : MonoBehaviour
{
	public JoinBreakEvent jointDidBreak;

    [Serializable]
    public class JoinBreakEvent : UnityEvent<Joint, float>
    {

    }

    void OnJointBreak (float breakForce)
    {
      
        // Listeners receive null as the Joint argument and the force as the second argument.
        if (jointDidBreak != null)
			jointDidBreak.Invoke(null, breakForce);

    }
}
