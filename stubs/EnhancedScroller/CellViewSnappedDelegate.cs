// Stands in for EnhancedScroller's CellViewSnappedDelegate (EnhancedUI), in its three-argument
// form: called when the scroller has settled on a cell.
namespace EnhancedUI.EnhancedScroller
{
	public delegate void CellViewSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex);
}
