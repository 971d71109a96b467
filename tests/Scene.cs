using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's scene is one global world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world, fresh storage and a fresh SDK.</summary>
public abstract class Scene
{
	protected const string Storage = "/storage/emulated/0/.android/.xxracingzz/";

	protected Scene()
	{
		Host.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Application.platform = RuntimePlatform.LinuxPlayer;
		RiseSdk.Instance = new RiseSdk();
		if (Directory.Exists(Storage))
			Directory.Delete(Storage, true);
	}

	protected static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		return gameObject.AddComponent<T>();
	}
}
