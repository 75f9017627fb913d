/*
 * Single-color insect that tints one renderer. Start applies its inspector color through
 * SetColors.
 */
using UnityEngine;

public class Insecte_SimpleColor : Abstract_Insecte_Color {

	public Cameleon_Color.CameleonColors color;
	public SpriteRenderer colorRenderer;
	public bool forceColors = false;

	void Start () {

		SetColors(GetColors());
	}

	public override Cameleon_Color.CameleonColors[] GetColors()
	{
		Cameleon_Color.CameleonColors[] colors = new Cameleon_Color.CameleonColors[1];
		colors[0] = color;
		
		return colors;
	}

	public override void SetColors(Cameleon_Color.CameleonColors[] _colors)
	{
		// With forceColors on and a color other than None, the inspector color wins and the
		// requested color is ignored. Otherwise the first entry is applied and stored.
		if (forceColors && color != Cameleon_Color.CameleonColors.None)
		{
			colorRenderer.color = Cameleon_Color.GetColorFromEnum(color);
		}
		else
		{
			colorRenderer.color = Cameleon_Color.GetColorFromEnum(_colors[0]);
			color = _colors[0];
		}
	}
}
