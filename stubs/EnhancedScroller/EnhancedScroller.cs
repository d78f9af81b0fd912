// Stands in for EnhancedScroller (EnhancedUI): a scroller that asks its delegate for the number of
// cells, their sizes and their views, lays every view out along its scroll axis in a container
// child, recycles the views per prefab on the next reload, and jumps (at once or tweened) and
// snaps to a cell. All cells are live at once, since the game's lists are short.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public class EnhancedScroller : MonoBehaviour
	{
		public enum ScrollDirectionEnum { Vertical, Horizontal }

		public enum TweenType { immediate, spring }

		/// The axis the cells are laid out along, as set in the inspector.
		public ScrollDirectionEnum scrollDirection;

		/// When on, a drag that ends settles the cell nearest to the middle of the view and calls
		/// scrollerSnapped; a jump that ends with it on calls scrollerSnapped for its cell.
		public bool snapping;

		public CellViewSnappedDelegate scrollerSnapped;

		public IEnhancedScrollerDelegate Delegate { get; set; }

		private Transform _container;
		private float _scrollPosition;

		// The start of each cell along the axis, then the end of the last one.
		private readonly List<float> _offsets = new List<float>();
		private readonly List<EnhancedScrollerCellView> _activeCellViews = new List<EnhancedScrollerCellView>();
		private readonly Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView> _prefabOfCellView = new Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView>();
		private readonly Dictionary<EnhancedScrollerCellView, List<EnhancedScrollerCellView>> _recycledCellViews = new Dictionary<EnhancedScrollerCellView, List<EnhancedScrollerCellView>>();

		/// How far the content is scrolled from its start, between 0 and the content's length less
		/// the view's; the container moves with it.
		public float ScrollPosition
		{
			get { return _scrollPosition; }
			set
			{
				_scrollPosition = Mathf.Clamp(value, 0f, Mathf.Max(0f, _offsets.Count == 0 ? 0f : _offsets[_offsets.Count - 1] - ScrollRectSize));
				if (_container != null) {
					_container.localPosition = scrollDirection == ScrollDirectionEnum.Horizontal ? new Vector3(-_scrollPosition, 0f, 0f) : new Vector3(0f, _scrollPosition, 0f);
				}
			}
		}

		private float ScrollRectSize
		{
			get
			{
				var rectTransform = transform as RectTransform;
				if (rectTransform == null) return 0f;
				return scrollDirection == ScrollDirectionEnum.Horizontal ? rectTransform.rect.width : rectTransform.rect.height;
			}
		}

		private Transform Container
		{
			get
			{
				if (_container == null) {
					var go = transform is RectTransform ? new GameObject("Container", typeof(RectTransform)) : new GameObject("Container");
					_container = go.transform;
					_container.SetParent(transform, false);
				}
				return _container;
			}
		}

		/// Recycles the current cell views, then asks the delegate for every cell and lays the views
		/// out one after another, back at the start of the content.
		public void ReloadData()
		{
			foreach (var cellView in _activeCellViews) {
				RecycleCellView(cellView);
			}
			_activeCellViews.Clear();
			_offsets.Clear();

			int count = Delegate.GetNumberOfCells(this);
			float offset = 0f;
			for (int i = 0; i < count; i++) {
				_offsets.Add(offset);
				float size = Delegate.GetCellViewSize(this, i);
				EnhancedScrollerCellView cellView = Delegate.GetCellView(this, i, i);
				if (cellView != null) {
					cellView.transform.SetParent(Container, false);
					cellView.transform.localPosition = scrollDirection == ScrollDirectionEnum.Horizontal ? new Vector3(offset, 0f, 0f) : new Vector3(0f, -offset, 0f);
					cellView.gameObject.SetActive(true);
					_activeCellViews.Add(cellView);
				}
				offset += size;
			}
			_offsets.Add(offset);

			ScrollPosition = 0f;
		}

		/// A live view of the prefab's own type: a recycled one where one is free, else a new copy.
		public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
		{
			EnhancedScrollerCellView cellView;
			List<EnhancedScrollerCellView> recycled;
			if (_recycledCellViews.TryGetValue(cellPrefab, out recycled) && recycled.Count > 0) {
				cellView = recycled[recycled.Count - 1];
				recycled.RemoveAt(recycled.Count - 1);
			} else {
				cellView = Instantiate(cellPrefab, Container);
				_prefabOfCellView[cellView] = cellPrefab;
			}
			cellView.gameObject.SetActive(true);
			return cellView;
		}

		private void RecycleCellView(EnhancedScrollerCellView cellView)
		{
			cellView.gameObject.SetActive(false);
			EnhancedScrollerCellView prefab;
			if (!_prefabOfCellView.TryGetValue(cellView, out prefab)) return;
			List<EnhancedScrollerCellView> recycled;
			if (!_recycledCellViews.TryGetValue(prefab, out recycled)) {
				recycled = new List<EnhancedScrollerCellView>();
				_recycledCellViews[prefab] = recycled;
			}
			recycled.Add(cellView);
		}

		/// Scrolls so that the cell starts at the start of the view, then calls onComplete: at once
		/// for an immediate jump, after tweenTime otherwise.
		public void JumpToDataIndex(int dataIndex, TweenType tweenType = TweenType.immediate, float tweenTime = 0f, Action onComplete = null)
		{
			TweenTo(_offsets[dataIndex], tweenType, tweenTime, () => {
				if (snapping && scrollerSnapped != null) {
					scrollerSnapped(this, dataIndex, dataIndex);
				}
				if (onComplete != null) {
					onComplete();
				}
			});
		}

		/// The host's swipe over the scroller: the content follows the finger by the screen delta
		/// along the scroll axis, and on release a snapping scroller settles the cell under the middle
		/// of the view there.
		public void Drag(Vector2 delta)
		{
			ScrollPosition += scrollDirection == ScrollDirectionEnum.Horizontal ? -delta.x : delta.y;
			if (snapping) {
				Snap();
			}
		}

		private void Snap()
		{
			int count = _offsets.Count - 1;
			if (count <= 0) return;

			float watched = ScrollPosition + ScrollRectSize * 0.5f;
			int index = 0;
			while (index < count - 1 && _offsets[index + 1] <= watched) {
				index++;
			}
			float cellSize = _offsets[index + 1] - _offsets[index];
			TweenTo(_offsets[index] + cellSize * 0.5f - ScrollRectSize * 0.5f, TweenType.immediate, 0f, () => {
				if (scrollerSnapped != null) {
					scrollerSnapped(this, index, index);
				}
			});
		}

		private void TweenTo(float position, TweenType tweenType, float tweenTime, Action done)
		{
			if (tweenType == TweenType.immediate || tweenTime <= 0f) {
				ScrollPosition = position;
				done();
			} else {
				StartCoroutine(TweenPosition(ScrollPosition, position, tweenTime, done));
			}
		}

		private IEnumerator TweenPosition(float start, float end, float tweenTime, Action done)
		{
			float elapsed = 0f;
			while (elapsed < tweenTime) {
				yield return null;
				elapsed += Time.deltaTime;
				ScrollPosition = Spring(start, end, elapsed / tweenTime);
			}
			ScrollPosition = end;
			done();
		}

		private static float Spring(float start, float end, float value)
		{
			value = Mathf.Clamp01(value);
			value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
			return start + (end - start) * value;
		}
	}
}
