/*
 * Static-instance panel that shows an online or offline icon by swapping the sprite and activating
 * its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_FeedBackOnline : MonoBehaviour {

	public static UI_FeedBackOnline Instance;
	public Image imageFeedback;
	
	// Sprites
	public Sprite spriteOnline;
	public Sprite spriteOffline;

	void Awake(){
		Instance = this;
		// It starts hidden until ShowOnline or ShowOffline activates it.
		EndHide();
	}

	public void ShowOnline(){
		imageFeedback.sprite = spriteOnline;
		gameObject.SetActive(true);
	}

	public void ShowOffline(){
		imageFeedback.sprite = spriteOffline;
		gameObject.SetActive(true);
	}

	public void EndHide(){
		gameObject.SetActive(false);
	}
}
