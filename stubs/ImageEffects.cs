// Stand-in for the Standard Assets image effects. No renderer is rebuilt: the scripts only switch
// these on and off.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class VignetteAndChromaticAberration : MonoBehaviour { }
	public class NoiseAndScratches : MonoBehaviour { }
	public class BloomOptimized : MonoBehaviour { }
	public class MotionBlur : MonoBehaviour { }
}
