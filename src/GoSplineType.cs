using UnityEngine;

/// <summary>
/// Sets how the nodes of a path are joined into the line that the tween follows.
/// </summary>
public enum GoSplineType
{
	/// <summary>
	/// performs a straight line tween between all nodes
	/// </summary>
	StraightLine,

	/// <summary>
	/// performs a simple quad curve using the 3rd node as an arch type smoothing
	/// </summary>
	QuadraticBezier,

	/// <summary>
	/// traditional cubic curve using the 2nd and 3rd nodes as middle smoothing points
	/// </summary>
	CubicBezier,

	/// <summary>
	/// uses a Catmull spline to make an uber smooth path through all points in the spline. Keep in mind, catmulls will pass through all points,
	/// so you will never pass through the exact same points multiple times in a single path. Use a cubic curve to draw over the same points multiple times
	/// in a multiple node path.
	/// </summary>
	CatmullRom
}
