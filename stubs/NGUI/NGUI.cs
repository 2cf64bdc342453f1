// Stand-in for the NGUI UI toolkit: the widgets keep what the game sets on them (text, sprite name,
// colour, value); UIButtonMessage sends its function to its target when the object is tapped. Only
// the members the game's scripts call; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	Color widgetColor = Color.white;
	public Color color { get { return widgetColor; } set { widgetColor = value; } }
	public float alpha { get { return widgetColor.a; } set { widgetColor.a = value; } }
	public int depth { get; set; }
	public Pivot pivot { get; set; } = Pivot.Center;
	public virtual Vector2 relativeSize { get { return new Vector2(1, 1); } }
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
	public UIFont font { get; set; }
	public int lineWidth { get; set; }
	// One unit a character, as a fixed-width font would measure the text.
	public override Vector2 relativeSize { get { return new Vector2(text.Length, 1); } }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas { get; set; }
	public string spriteName { get; set; } = "";
}

public class UISlicedSprite : UISprite { }
public class UITiledSprite : UISprite { }

public class UIAtlas : MonoBehaviour
{
	internal readonly List<string> sprites = new List<string>();
	public List<string> GetListOfSprites() { return new List<string>(sprites); }
}

public class UIFont : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange { get; set; }
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	// A tap: the function goes to the target, or to this object when no target is set.
	void OnClick()
	{
		if (!string.IsNullOrEmpty(functionName)) (target ? target : gameObject).SendMessage(functionName, gameObject);
	}
}

public class UIImageButton : MonoBehaviour
{
	public string normalSprite, hoverSprite, pressedSprite;
}

public class UIInput : MonoBehaviour
{
	public string text { get; set; } = "";
	public int maxChars { get; set; }
}

public class UIDraggablePanel : MonoBehaviour
{
	public void ResetPosition() { }
}

public class UIDragPanelContents : MonoBehaviour { }

public class UISlider : MonoBehaviour
{
	public float sliderValue { get; set; }
}

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public void Play(bool forward) { }
	public void Reset() { }
}

public class TweenColor : UITweener
{
	public Color color { get; set; }
}
