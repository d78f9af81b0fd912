// Stands in for EnhancedScroller's EnhancedScrollerCellView (EnhancedUI): the base of the views
// that a scroller's delegate hands back for its cells. No member of it is called.
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public class EnhancedScrollerCellView : MonoBehaviour
	{
	}
}
