using UnityEngine;
using UnityEngine.UI;

public class MembershipRewardModal : MonoBehaviour {

	public Text daysLeft;

	// Use this for initialization
	void Start () {
		
	}
}
