// Stand-in for Unity's Standard Assets image effects: BlurOptimized, the camera's blur, with the
// settings the scripts turn (enabled, blurSize, blurIterations). Nothing is drawn here.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
		public float blurSize = 3f;
		public int blurIterations = 2;
	}
}
