/*
 * Moves its object with the pointer during a drag. OnBeginDrag lets the optional check cancel the
 * whole drag, then saves the start position and the offset from the pressed point. OnDrag keeps
 * that offset unless isDragOriginPoint is set. The callbacks hear of the start and the end, and
 * BackPosition restores the saved start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public System.Func<PointerEventData, bool> DragValidCheckEvent; // false: the whole drag is ignored
	public UnityAction<UGUIDrag, PointerEventData> OnPrevBeginDragAction;
	public UnityAction<UGUIDrag, PointerEventData> OnEndDragAction;

	public bool isDragOriginPoint; // true: at the pointer plus dragOffset
	public Vector2 dragOffset; // screen pixels

	private bool dragging;
	private Vector3 startPosition;
	private Vector3 pressOffset;

	public void OnBeginDrag(PointerEventData eventData)
	{
		dragging = DragValidCheckEvent == null || DragValidCheckEvent(eventData);
		if (!dragging) return;
		startPosition = transform.position;
		pressOffset = transform.position - Camera.main.ScreenToWorldPoint(eventData.pressPosition);
		if (OnPrevBeginDragAction != null) OnPrevBeginDragAction(this, eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (!dragging) return;
		if (isDragOriginPoint)
		{
			transform.position = Camera.main.ScreenToWorldPoint(eventData.position + dragOffset);
		}
		else
		{
			// Where 100 pixels make a unit, an object at (1, 4) pressed at (120, 400) keeps the
			// offset (-0.2, 0), so a pointer at (300, 100) puts it at (2.8, 1).
			transform.position = Camera.main.ScreenToWorldPoint(eventData.position) + pressOffset;
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!dragging) return;
		dragging = false;
		if (OnEndDragAction != null) OnEndDragAction(this, eventData);
	}

	/// <summary>
	/// 回到拖动开始的位置
	/// </summary>
	public void BackPosition()
	{
		transform.position = startPosition;
	}
}
