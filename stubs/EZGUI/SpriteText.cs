// Stand-in for EZ GUI's SpriteText: a line of text on screen with its colour and anchor; art (the font) stays blank.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos
	{
		Upper_Left,
		Middle_Left,
		Middle_Center
	}

	public string text = "";
	public Color color = Color.white;
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public Color Color
	{
		get { return color; }
		set { color = value; }
	}

	public void SetAnchor(Anchor_Pos a)
	{
		anchor = a;
	}

	public void SetFont(TextAsset newFont, Material fontMat)
	{
	}
}
