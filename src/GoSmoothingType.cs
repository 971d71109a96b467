using UnityEngine;


/// <summary>
/// the type of smoothing with respect to position and rotation angled tweens. Slerp can be expensive so use it only for the odd
/// large rotations that need it. Lerp is the less expensive way to go.
/// </summary>
public enum GoSmoothingType
{
	/// <summary>
	/// Controls how positions and angles are blended between their start and end values.
	/// </summary>
	Lerp,
	Slerp
}
