// Stand-in for the platformer-engine asset's singletons, sound manager and tools.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.CorgiEngine
{
	/// <summary>The one in the scene, else a new object holding a T; the first is kept through loads.</summary>
	public class PersistentSingleton<T> : MonoBehaviour where T : Component
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject found = Engine.FindWith(typeof(T));
					instance = found != null ? found.GetComponent<T>() : new GameObject(typeof(T).Name).AddComponent<T>();
					DontDestroyOnLoad(instance.gameObject);
				}
				return instance;
			}
		}

		protected virtual void Awake()
		{
			if (instance == null)
			{
				instance = this as T;
				DontDestroyOnLoad(gameObject);
			}
			else if (instance != this)
				Destroy(gameObject);
		}
	}

	public class SoundManager : PersistentSingleton<SoundManager>
	{
		/// <summary>Plays the clip on a new object at that position, destroyed when the clip ends.</summary>
		public AudioSource PlaySound(AudioClip clip, Vector3 position)
		{
			var go = new GameObject("TempAudio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Destroy(go, clip != null ? clip.length : 0);
			return source;
		}
	}

	public static class CorgiTools
	{
		/// <summary>Physics2D.Raycast; the debug line is not drawn.</summary>
		public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color, bool drawGizmo)
		{
			return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
		}

		/// <summary>Brings the image's color to the target over duration seconds.</summary>
		public static IEnumerator FadeImage(Image target, float duration, Color color)
		{
			return Fade(() => target.color, c => target.color = c, duration, color);
		}

		public static IEnumerator FadeText(Text target, float duration, Color color)
		{
			return Fade(() => target.color, c => target.color = c, duration, color);
		}

		static IEnumerator Fade(System.Func<Color> get, System.Action<Color> set, float duration, Color color)
		{
			Color start = get();
			for (float t = 0; t < duration; t += Time.deltaTime)
			{
				set(Color.Lerp(start, color, t / duration));
				yield return null;
			}
			set(color);
		}
	}
}
