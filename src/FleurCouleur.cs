/*
 * Flower that, when hit while ready, paints every insect within its radius with its own colour,
 * including insects reached through their shield. Its colour is either picked at start from the
 * level's used colours or kept as set. The explosion then raises a static event for listeners.
 */
using UnityEngine;

public class FleurCouleur : Abstract_Fleur
{
	public delegate void VoidDelegate ();
	public static VoidDelegate OnColorFlowerExplosion;
	
	public Cameleon_Color.CameleonColors couleur;
	public SpriteRenderer spriteRendererFond;
	public float radius = 2f;
	public bool randomColor = true;
	
	
	
	
	protected override void Start()
	{
		base.Start();
		// base.Start runs first. Then either a random level colour or the inspector colour is
		// applied, both through SetColor so the background tint matches.
		if (randomColor)
		{
			SelectRandomColor();
		}
		else
		{
			SetColor(couleur);
		}
	}
	
	
	public override void HitFleur()
	{
		if (IsReady)
		{
            StartExplosion();
		}
	}
	
	
	public override void UsePower()
	{
		int layerMask = 1 << LayerMask.NameToLayer("Insecte");
		// Casts a circle of the given radius from the flower with zero direction, against the
		// Insecte layer only.
		RaycastHit2D[] hitInfoList = Physics2D.CircleCastAll((Vector2)transform.position, radius, new Vector2(0, 0), 1f, layerMask);
		foreach (RaycastHit2D hitInfo in hitInfoList)
		{
            Insecte_Base insecte = hitInfo.transform.GetComponent<Insecte_Base>();
			if (insecte != null)
			{
				// Both colour slots get the flower's colour, so the insect ends up a single
				// colour.
				insecte.Color.SetColors(new Cameleon_Color.CameleonColors[]{couleur, couleur});
			}
		}
		
		layerMask = 1 << LayerMask.NameToLayer("Shield");
		RaycastHit2D[] hitInfoListShield = Physics2D.CircleCastAll((Vector2)transform.position, radius, new Vector2(0, 0), 1f, layerMask);
		foreach (RaycastHit2D hitInfo in hitInfoListShield)
		{
			// A shield collider sits under its insect, so the insect component is looked up on the
			// parent.
			Transform parentTransform = hitInfo.transform.parent;
			if (parentTransform != null)
			{
				Insecte_Base insecte = parentTransform.GetComponent<Insecte_Base>();
				if (insecte != null)
				{
					insecte.Color.SetColors(new Cameleon_Color.CameleonColors[]{couleur, couleur});
				}
			}
		}
		
		if (OnColorFlowerExplosion != null)
		{
			OnColorFlowerExplosion();
		}
	}
	
	
	
	
	public void SelectRandomColor()
	{
		// Random.Range with ints excludes the maximum, so each index of UsedColors is equally
		// likely.
		SetColor(BrancheColorManager.instance.UsedColors[Random.Range(0, BrancheColorManager.instance.UsedColors.Count)]);
	}
	
	public void SetColor(Cameleon_Color.CameleonColors _color)
	{
		couleur = _color;
		spriteRendererFond.color = Cameleon_Color.GetColorFromEnum(_color);
	}
	
}
