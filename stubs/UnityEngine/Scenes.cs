// Stand-in for the Unity engine's scene loading. Scenes are not part of the project: a load takes
// effect at the end of the frame, destroys every object that DontDestroyOnLoad did not keep, and
// raises sceneLoaded so that a host can build the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		public static event Action quitting;

		public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
		public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }

		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(SceneManagement.SceneManager.names[index]); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			quitting?.Invoke();
		}

		internal static void ClearQuitting() { quitting = null; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		/// <summary>The scene's place in the order of first loads.</summary>
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		internal static readonly List<string> names = new List<string>();
		static Scene active = new Scene { name = "", buildIndex = -1 };
		static string pending;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName) { pending = sceneName; }

		internal static void FinishLoad()
		{
			if (pending == null)
				return;
			string name = pending;
			pending = null;
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad)
					Engine.DestroyNow(go);
			if (!names.Contains(name))
				names.Add(name);
			active = new Scene { name = name, buildIndex = names.IndexOf(name) };
			Debug.Log("Loaded scene " + name);
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}

		internal static void Clear()
		{
			names.Clear();
			active = new Scene { name = "", buildIndex = -1 };
			pending = null;
			sceneLoaded = null;
			Application.ClearQuitting();
		}
	}
}
