using UnityEngine;


/// <summary>
/// Sets what a looping tween does when it reaches the end of each pass.
/// </summary>
public enum GoLoopType
{
	/// <summary>
	/// when the loop is finished it will reset  to the beginning and start playing again (forward only)
	/// </summary>
	RestartFromBeginning,

	/// <summary>
	/// the animation will play forward then backwards back to the start in order to create a seamless looping experience
	/// </summary>
	PingPong
}
