/*
 * Keeps an object's two colors, body and mark, and paints each onto its own sprite renderers.
 * Every frame it casts a 5-unit ray straight down against the "Color" layer and takes the body
 * color from the Branche_Color it hits. The mark color is set once in Start, picked at random from
 * BrancheColorManager's UsedColors if left as None. HaveGoodColors compares a set of colors with
 * these two.
 */
using UnityEngine;

public class Cameleon_Color : MonoBehaviour {
	public enum CameleonColors
	{
		None = 0,
		Bleu,
		Rouge,
		Vert,
		Violet,
		Jaune
	}

	public CameleonColors bodyColor;
	public SpriteRenderer[] bodySpriteRenderer;
	public CameleonColors markColor;
	public SpriteRenderer[] markSpriteRenderer;
	public delegate void ColorDelegate(CameleonColors _camColor);

	private Transform trans;

	public ColorDelegate OnChangeBodyColor;
	
	private void Awake()
	{
		trans = transform;
	}

	private void Start () {
		InitMarkStartColor ();
	}
	
	void InitMarkStartColor()
	{
		if(markColor == CameleonColors.None)
		{
			CameleonColors[] tColor = BrancheColorManager.instance.UsedColors.ToArray();
			// Random.Range with int arguments excludes the upper bound, so the index runs from 0
			// to Length - 1.
			markColor = tColor[Random.Range(0,tColor.Length)];
		}
		SetMarkColor (markColor);
	}

	private void Update () 
	{
		// Shifting 1 by the layer index gives a mask with only the "Color" layer set.
		int tLayerMask = 1 << LayerMask.NameToLayer("Color");
		RaycastHit2D tHit = Physics2D.Raycast(trans.position, -Vector2.up, 5f,tLayerMask);
		if(tHit.transform != null)
		{
			SetBodyColor(tHit.transform.GetComponent<Branche_Color>().Color);
		}
	}
	
	public void SetBodyColor(CameleonColors _color)
	{
		// Without this check, the renderers would be repainted and OnChangeBodyColor raised on
		// every frame spent over the same branch.
		if(bodyColor != _color)
		{
			bodyColor = _color;
			foreach(SpriteRenderer tSpriteRender in bodySpriteRenderer)
			{
				tSpriteRender.color = GetColorFromEnum(bodyColor);
			}
			if(OnChangeBodyColor != null) OnChangeBodyColor(_color);
		}
	}

	public void SetMarkColor(CameleonColors _color)
	{
		// None is ignored, so the previous mark color and sprite tint are kept.
		if(_color != CameleonColors.None)
		{
			markColor = _color;
			foreach(SpriteRenderer tSpriteRender in markSpriteRenderer)
			{
				tSpriteRender.color = GetColorFromEnum(markColor);
			}
		}
	}

	public static Color GetColorFromEnum(CameleonColors _color)
	{
		// None falls through the switch and returns white.
		Color tColor = Color.white;
		switch(_color)
		{
		case CameleonColors.Bleu:
			tColor = new Color32(94, 207, 255, 255);
			break;
		case CameleonColors.Rouge:
			tColor = new Color32(209, 70, 31, 255);
			break;
		case CameleonColors.Vert:
			tColor = new Color32(131, 181, 55, 255);
			break;
		case CameleonColors.Violet:
			tColor = new Color32(152, 79, 200, 255);
			break;
		case CameleonColors.Jaune:
			tColor = new Color32(231, 147, 19, 255);
			break;
		}
		return tColor;
	}

	public bool HaveGoodColors(CameleonColors[] _colors)
	{
		// None entries are skipped, and an empty array returns true. For example, [Rouge, None]
		// with body Rouge passes, while [Vert] with body Rouge and mark Bleu fails.
		foreach(CameleonColors tColor in _colors)
		{
			if(tColor != CameleonColors.None)
			{
				if(tColor != bodyColor && tColor != markColor)
				{
					return false;
				}
			}
		}
		return true;
	}
}
