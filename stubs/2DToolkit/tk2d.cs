// Stand-in for 2D Toolkit's sprites and text mesh: they keep the sprite, colour, clip and text the
// game sets, and draw nothing. Only the members the game's scripts call.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	internal static readonly List<string> names = new List<string>();
	public Color color { get; set; }
	public int spriteId { get; set; }

	// Each sprite name gets a number of its own, the same every time it is asked.
	public int GetSpriteIdByName(string name)
	{
		if (!names.Contains(name)) names.Add(name);
		return names.IndexOf(name);
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dAnimatedSprite : tk2dSprite
{
	public int clipId { get; set; }
	// A clip ends as soon as it starts: nothing is drawn.
	public bool isPlaying() { return false; }
	public void Play() { }
	public void Stop() { }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; }
	public void Commit() { }
}
