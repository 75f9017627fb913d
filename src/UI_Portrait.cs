/*
 * Shows a picture on a level button. Init stores the name and URL and starts an asynchronous
 * texture load, and the callback turns the loaded texture into a sprite covering the whole image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Portrait : MonoBehaviour 
{
	private string fbName;
	private string pictureUrl;

	public Image imgPortrait;

	public void Init(string _name, string _pictureURL)
	{
		fbName = _name;
		pictureUrl = _pictureURL;

		OnlineTextureLoader.GetInstance().GetTexture(pictureUrl, OnGetPicture);
	}

	void OnGetPicture(Texture2D _picture)
	{
		if (imgPortrait != null)
		{
			imgPortrait.sprite = Sprite.Create(_picture, new Rect(0, 0, _picture.width, _picture.height), new Vector2(.5f, .5f));
		}
	}
}
