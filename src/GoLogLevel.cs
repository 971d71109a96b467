using UnityEngine;

/// <summary>
/// Levels run from no logging up to errors only.
/// </summary>
public enum GoLogLevel
{
	/// <summary>
	/// logging is turned off
	/// </summary>
	None,
	Info,
	Warn,
	Error
}
