using System;


/// <summary>
/// used to describe the type of shaking of the object being tweened. This enum is flag enabled so multiple options can be chosen.
/// </summary>
[Flags]
public enum GoShakeType
{
	/// <summary>
	/// The values are powers of two so they can be combined. For example, Position | Eulers is 5.
	/// </summary>
	Position = 1,
	Scale = 2,
	Eulers = 4
}
