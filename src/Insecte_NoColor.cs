/*
 * Colorless insect. GetColors returns a single None entry and SetColors ignores its input.
 */
using UnityEngine;

public class Insecte_NoColor : Abstract_Insecte_Color {

	public override Cameleon_Color.CameleonColors[] GetColors()
	{
		Cameleon_Color.CameleonColors[] colors = new Cameleon_Color.CameleonColors[1];
		colors[0] = Cameleon_Color.CameleonColors.None;
		
		return colors;
	}

	public override void SetColors(Cameleon_Color.CameleonColors[] _colors)
	{

	}
}
