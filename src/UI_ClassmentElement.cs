/*
 * Fills one leaderboard row from a rank, name, score and optional picture URL; the portrait
 * arrives later through OnGetPicture, which wraps the whole texture in a centered sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ClassmentElement : MonoBehaviour
{
	public Image portrait;
	public Image fond;
	public Image medaille;
	public Text position;
	public Text txtName;
	public Text score;

	public Sprite[] medaillesSprites;
	public Sprite[] fondsSprites;
	public Sprite defaultFond;
    
    public void Init(int _position, string _name, int _score, string _pictureURL) {
		position.text = _position.ToString();
		txtName.text = _name;
		score.text = _score.ToString();
		
		// Ranks 1 to 3 index the sprite arrays at rank minus one, so rank 2 uses element 1; every
		// other rank hides the medal and uses the default background.
		if(_position <= 3) {
			medaille.sprite = medaillesSprites[_position - 1];
			fond.sprite = fondsSprites[_position - 1];
		}
		else {
			medaille.enabled = false;
			fond.sprite = defaultFond;
		}

		// A null or empty URL requests nothing and leaves the prefab's portrait as it is.
		if(!string.IsNullOrEmpty(_pictureURL)) {
            OnlineTextureLoader.GetInstance().GetTexture(_pictureURL, OnGetPicture);
		}
	}

	void OnGetPicture(Texture2D _picture) {
		if(portrait != null && _picture != null) {
			portrait.sprite = Sprite.Create(_picture, new Rect(0f,0f, _picture.width, _picture.height), new Vector2(.5f,.5f));
		}
	}
}
