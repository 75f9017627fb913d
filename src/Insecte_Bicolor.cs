/*
 * Two-color insect. Its body and mark colors are exposed as a two-entry array, body first, and
 * SetColors tints each group of renderers with its color. Start applies the inspector colors
 * through the same path.
 */
using UnityEngine;

public class Insecte_Bicolor : Abstract_Insecte_Color {
	
	public Cameleon_Color.CameleonColors bodyColor;
	public SpriteRenderer[] bodyRenderers;
	
	public Cameleon_Color.CameleonColors markColor;
	public SpriteRenderer[] markRenderers;
	
	
	void Start () {

		SetColors(GetColors());
	}

	public override Cameleon_Color.CameleonColors[] GetColors()
	{
		Cameleon_Color.CameleonColors[] colors = new Cameleon_Color.CameleonColors[2];
		colors[0] = bodyColor;
		colors[1] = markColor;
		return colors;
	}

	/// <summary>
	/// Needs at least two entries: index 0 tints the body renderers and index 1 the mark renderers.
	/// </summary>
	public override void SetColors(Cameleon_Color.CameleonColors[] _colors)
	{
		SetBodyColor(_colors[0]);
		bodyColor = _colors[0];
		
		SetMarkColor(_colors[1]);
		markColor = _colors[1];
	}
	
	void SetBodyColor(Cameleon_Color.CameleonColors _color)
	{
		foreach(SpriteRenderer rend in bodyRenderers)
		{
			rend.color = Cameleon_Color.GetColorFromEnum (_color);
		}
	}
	
	void SetMarkColor(Cameleon_Color.CameleonColors _color)
	{
		foreach(SpriteRenderer rend in markRenderers)
		{
			rend.color = Cameleon_Color.GetColorFromEnum (_color);
		}
	}
}
