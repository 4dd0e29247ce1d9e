// Stand-in for the Unity engine's UI parts: CanvasGroup, and Slider, Button and Image in
// UnityEngine.UI. They keep their values; nothing is drawn and nothing is clicked here.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;
		public bool blocksRaycasts { get; set; } = true;
	}
}

namespace UnityEngine.UI
{
	public class Slider : Behaviour
	{
		public float value { get; set; }
	}

	public class Button : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }
	}
}
