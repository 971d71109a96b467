// Replacement for the GoKit tween library's classes (the first commit holds only its enums), written
// from the callers in src/: Go.to, GoTweenConfig.localPosition and GoTween.setOnCompleteHandler.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs tweens on its own object, made on first use, so a tween goes on while its target is inactive.
/// </summary>
public class Go : MonoBehaviour
{
	static Go instance;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		if (instance == null)
			instance = new GameObject("GoKit").AddComponent<Go>();
		GoTween tween = new GoTween(target, duration, config);
		instance.StartCoroutine(tween.run());
		return tween;
	}
}

public class GoTweenConfig
{
	internal Vector3? endLocalPosition;

	/// <summary>Moves a Transform target's localPosition from where it was to end.</summary>
	public GoTweenConfig localPosition(Vector3 end)
	{
		endLocalPosition = end;
		return this;
	}
}

public class GoTween
{
	readonly object target;
	readonly float duration;
	readonly GoTweenConfig config;
	Action<GoTween> onComplete;

	internal GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
	}

	/// <summary>The handler is called once, when the duration has passed.</summary>
	public GoTween setOnCompleteHandler(Action<GoTween> handler)
	{
		onComplete = handler;
		return this;
	}

	internal IEnumerator run()
	{
		Transform transform = target as Transform;
		Vector3 start = transform != null ? transform.localPosition : Vector3.zero;
		float elapsed = 0;
		while (elapsed < duration)
		{
			yield return null;
			elapsed += Time.deltaTime;
			if (transform != null && config.endLocalPosition.HasValue)
				transform.localPosition = start + (config.endLocalPosition.Value - start) * Math.Min(elapsed / duration, 1);
		}
		if (onComplete != null)
			onComplete(this);
	}
}
