// Stands in for EnhancedScroller's IEnhancedScrollerDelegate (EnhancedUI): what a scroller asks of
// the object that feeds it: the number of cells, each cell's size and each cell's view.
namespace EnhancedUI.EnhancedScroller
{
	public interface IEnhancedScrollerDelegate
	{
		int GetNumberOfCells(EnhancedScroller scroller);
		float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
		EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
	}
}
