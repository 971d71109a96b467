using UnityEngine;


public enum GoDuplicatePropertyRuleType
{
	/// <summary>
	/// None applies neither of the two rules below.
	/// </summary>
	None,

	/// <summary>
	/// any duplicate properties from current tweens will only be removed from the current tween if it is running. Paused tweens will be unaffected.
	/// </summary>
	RemoveRunningProperty,

	/// <summary>
	/// any duplicate properties from current tweens will not be appended to the tween if they exist. The existing tween will be unaffected.
	/// </summary>
	DontAddCurrentProperty
}
