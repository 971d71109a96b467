/*
 * Start records the transform, and each Update sets position and angles to those start values plus
 * the offsets, so changed offsets never add up.
 */
using UnityEngine;

//摄像机按偏移量移动和旋转
public class other_Camera_Control : MonoBehaviour {

	public static other_Camera_Control Instance;
	public Vector3 cameraDiff;
	public Vector3 cameraRatationDiff;

	private Vector3 startPosition;
	private Vector3 startAngles;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		startPosition = transform.position;
		startAngles = transform.eulerAngles;
	}

	void Update()
	{
		transform.position = startPosition + cameraDiff;
		transform.eulerAngles = startAngles + cameraRatationDiff;
	}
}
