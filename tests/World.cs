using System.Reflection;
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world and builds the few objects its job needs with the
/// example's scene builders, under an inactive prefab holder as the scene keeps them.
/// </summary>
public abstract class World
{
	protected World()
	{
		Reset();
	}

	/// <summary>An empty world with a new prefab holder.</summary>
	protected static void Reset()
	{
		Engine.Reset();
		Program.prefabs = new GameObject("Prefabs");
		Program.prefabs.SetActive(false);
	}

	protected static void Step() { Engine.Step(0.02f); }

	protected static void Press(string button)
	{
		CrossPlatformInputManager.SetButtonDown(button);
		Step();
	}

	protected static void Release(string button)
	{
		CrossPlatformInputManager.SetButtonUp(button);
		Step();
	}

	protected static GameObject Spawn(GameObject prefab, float x, float y)
	{
		return Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
	}

	/// <summary>What an animation event or a scene's event calls by name.</summary>
	protected static void Call(object target, string method)
	{
		target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
	}
}
