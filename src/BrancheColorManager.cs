/*
 * Collects, once in Awake, the distinct colours of every Branche_Color under this object and
 * exposes them through a static instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class BrancheColorManager : MonoBehaviour
{
	public static BrancheColorManager instance;
	private List<Cameleon_Color.CameleonColors> usedColors;
	
	public List<Cameleon_Color.CameleonColors> UsedColors
	{
		get{return usedColors;}
	}
	
	void Awake ()
	{
		instance = this;
		
		GetColors();
	}

	void GetColors ()
	{
		usedColors = new List<Cameleon_Color.CameleonColors>();
		Branche_Color[] listBranch = gameObject.GetComponentsInChildren<Branche_Color>();
		foreach (Branche_Color branch in listBranch) 
		{
			// Keeps each colour once, in the order it is first found among the children.
			if (!usedColors.Contains(branch.Color))
			{
				usedColors.Add(branch.Color);
			}
		}
	}
}
