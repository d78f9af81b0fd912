using UnityEngine;

namespace CoinDozer
{
	/// <summary>
	/// Raises a wall through its Animator and lowers it again after activeTime seconds. The wall
	/// stays busy until the lowering animation calls OnLowerWall on CoinWall or BonusDivider, which
	/// calls Deactivate.
	/// </summary>
	[RequireComponent(typeof(Animator))]
	public class MovableWall : MonoBehaviour
	{
		public float activeTime = 10f;

		private Animator anim;
		private bool isActive;

		private void Start() {
			anim = GetComponent<Animator>();
		}

		public bool CanActivate() {
			return !isActive;
		}

		public void Activate() {
			isActive = true;
			anim.SetBool("isRaised", true);
			Invoke("LowerWall", activeTime);
		}

		private void LowerWall() {
			anim.SetBool("isRaised", false);
		}

		public void Deactivate() {
			isActive = false;
		}
	}
}
