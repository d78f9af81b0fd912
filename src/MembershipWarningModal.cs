/*
 * Fills the confirmation text shown before buying a membership that replaces the current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class MembershipWarningModal : MonoBehaviour {
	public Text membershipWarning;

	public void SetMembershipType(MembershipType membershipType) {
		// The enum value is concatenated by its member name, which appears verbatim in the
		// message.
		membershipWarning.text = "Are you sure you want to\n" +
		                         "buy a " + membershipType + " Membership?\n\n" +
		                         "This will replace your\n" +
		                         "current active membership.";
	}
}
