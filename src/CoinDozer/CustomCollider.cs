/*
 * Draws a yellow wire unit cube in the editor, placed and scaled by this object's transform.
 */
using UnityEngine;

namespace CoinDozer
{
	public class CustomCollider : MonoBehaviour
	{


		private void OnDrawGizmos () {
			Gizmos.matrix = transform.localToWorldMatrix;
			Gizmos.color = Color.yellow;
			
			Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
		}
	}
}
