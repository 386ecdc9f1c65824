// Stand-in for the Standard Assets cross-platform input. A host (a test, the example) presses and
// releases a button; the matching Get is true for the one frame that follows.
using System.Collections.Generic;

namespace UnitySampleAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static HashSet<string> pending = new HashSet<string>();
		static HashSet<string> current = new HashSet<string>();

		public static bool GetButtonDown(string name) { return current.Contains(name + "/down"); }
		public static bool GetButtonUp(string name) { return current.Contains(name + "/up"); }

		public static void SetButtonDown(string name) { pending.Add(name + "/down"); }
		public static void SetButtonUp(string name) { pending.Add(name + "/up"); }

		internal static void BeginFrame()
		{
			current = pending;
			pending = new HashSet<string>();
		}

		internal static void EndFrame() { current.Clear(); }

		internal static void Clear()
		{
			pending.Clear();
			current.Clear();
		}
	}
}
