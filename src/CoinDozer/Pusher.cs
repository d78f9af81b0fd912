/*
 * Moves a rigidbody back and forth along local z between maxZ and minZ on a sine wave. The
 * ILerpTime methods let a caller shift the phase through startTime and read back the phase used in
 * the last physics step.
 */
using UnityEngine;

namespace CoinDozer
{
	public class Pusher : MonoBehaviour, ILerpTime
	{
		public float minZ;
		public float maxZ;

		[Range(0, 2)] public float speed = 1;
		
		private Vector3 vStart;
		private Vector3 vEnd;

		private float threshold = 0.001f;
		private float startTime;
		private float lerpTime;

		private Rigidbody theRigidBody;
		
		private void Start ()
		{
			// vStart sits at maxZ, so a blend of 0 puts the pusher at maxZ and a blend of 1 puts
			// it at minZ.
			vStart = new Vector3 (transform.localPosition.x, transform.localPosition.y, maxZ);
			vEnd = new Vector3 (transform.localPosition.x, transform.localPosition.y, minZ);
			
			theRigidBody = GetComponent<Rigidbody> ();
		}

		private void FixedUpdate ()
		{
			lerpTime = startTime + Time.time;
			
			// Maps sine's -1..1 range to 0..1. At phase 0 the blend is 0.5, midway between the two
			// ends.
			float lerp = (Mathf.Sin (lerpTime * speed) + 1) / 2.0f;

			var newPos = Vector3.Lerp (vStart, vEnd, lerp);
			//Cap the z at a point slightly above the end point to help energy of collision
			newPos.z = Mathf.Max (vEnd.z + threshold, newPos.z);
			    
			// The target is computed in parent-local space and converted to world space, because
			// MovePosition takes world coordinates.
			theRigidBody.MovePosition (transform.parent.TransformPoint (newPos));
		}

		public void SetInitialTime (float initTime)
		{
			startTime = initTime;
		}

		public float GetLerpTime()
		{
			return lerpTime;
		}
	}
}
