/// <summary>
/// Four tween states: Running, Paused, Complete and Destroyed; Running is zero.
/// </summary>
public enum GoTweenState
{
	Running,
	Paused,
	Complete,
	Destroyed
}
