/*
 * Exposes a chameleon color chosen in the inspector, read-only from code through the Color
 * property.
 */
using UnityEngine;

//=======================================================================//

public class Branche_Color : MonoBehaviour {

	#region Members

	[SerializeField]
	private Cameleon_Color.CameleonColors color;

	#endregion

	//=======================================================================//

	#region Accessors

	public Cameleon_Color.CameleonColors Color{
		get{ return color; }
	}

	#endregion



}
