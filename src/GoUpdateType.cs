using UnityEngine;


/// <summary>
/// all tweens are processed in a single chain. This enum controls when in the loop your Tween will start being processed.
/// </summary>
public enum GoUpdateType
{
	/// <summary>
	/// the Tween will be processed starting from Unity's Update function
	/// </summary>
	Update,

	/// <summary>
	/// the Tween will be processed starting from Unity's LateUpdate function
	/// </summary>
	LateUpdate,

	/// <summary>
	/// the Tween will be processed starting from Unity's FixedUpdate function
	/// </summary>
	FixedUpdate,

	/// <summary>
	/// the Tween will be processed starting in Unity's Update function, independent of the time scale
	/// </summary>
	TimeScaleIndependentUpdate
}
