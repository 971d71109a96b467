using UnityEngine;


/// <summary>
/// Sets how a transform is turned while it moves along a path.
/// </summary>
public enum GoLookAtType
{
	/// <summary>
	/// no LookAt from path will be performed. Transform will maintain its current orientation.
	/// </summary>
	None,

	/// <summary>
	/// the transform will be oriented to look towards the next path node. The next path position will be looked at, taking the spacing between nodes into account.
	/// (Linear twee path only)
	/// </summary>
	NextPathNode,

	/// <summary>
	/// the transform will be oriented to look towards the transform set in the lookAtTargetTransform property
	/// </summary>
	TargetTransform
}
