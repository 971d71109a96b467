/*
 * Turns its object about the local Y axis by each drag's horizontal movement.
 */
using UnityEngine;
using UnityEngine.EventSystems;

// 拖动旋转车辆
public class DragRotate : MonoBehaviour, IDragHandler {

	public void OnDrag(PointerEventData eventData)
	{
		transform.localEulerAngles += new Vector3(0, eventData.delta.x, 0);
	}
}
