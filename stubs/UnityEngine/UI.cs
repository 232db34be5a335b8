// Stand-in for the Unity engine's UI (UnityEngine.UI): a Text holds its text, an Image its colour.
// Nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public Color color = new Color (1, 1, 1);
	}
}
