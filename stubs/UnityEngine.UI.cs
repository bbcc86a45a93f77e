// Stand-in for Unity's UI package (UnityEngine.UI): the members that the game's scripts use; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
	}

	public class Image : Behaviour
	{
		private float fill = 1;
		// Kept within 0..1, as the engine keeps it.
		public float fillAmount { get => fill; set => fill = System.Math.Clamp(value, 0f, 1f); }
	}
}
