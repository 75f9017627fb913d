/*
 * Base for insect color components, which report their colors as an array and apply a given array.
 */
using UnityEngine;

public abstract class Abstract_Insecte_Color : MonoBehaviour {

	public abstract Cameleon_Color.CameleonColors[] GetColors();

	public abstract void SetColors(Cameleon_Color.CameleonColors[] _colors);
}
