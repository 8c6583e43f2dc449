// Stands in for Unity's engine: UnityEngine.UI (Graphic, Image, Text, RawImage, Selectable, Button, Shadow,
// Outline). They keep their values; nothing is drawn.

namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public TextAnchor alignment;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public struct SpriteState
	{
		public Sprite pressedSprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public SpriteState spriteState;
	}

	public class Button : Selectable { }

	public class Shadow : Behaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
	}
	public class Outline : Shadow { }
}
