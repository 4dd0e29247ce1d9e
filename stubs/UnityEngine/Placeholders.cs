namespace UnityEngine
{
	public class Camera : Behaviour { }
	public class AnimationCurve { }
	public class RenderTexture { public static RenderTexture active; }
}
