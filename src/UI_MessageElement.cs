/*
 * Shows one incoming request row, a life or wood ask or gift, with a button whose label depends on
 * the request type; pressing it hands the stored request back to the UI_PanneauMessages given to
 * Init.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_MessageElement : MonoBehaviour
{
	public Image imgPortrait;
	public Text txtMessage;
	
	public Button btnAccept;
	public Text txtMessageBtnAccept;

	UI_PanneauMessages parentManager;

	AppRequestData appRequest;
	public AppRequestData AppRequest { get{ return appRequest; } }

    public void Init(UI_PanneauMessages _parentManager, AppRequestData _appRequest) {
		parentManager = _parentManager;
		appRequest = _appRequest;

		// Life types must match exactly, while wood types only need to contain the prefix, so any
		// suffix after "AskForWood_" still matches; an unknown type keeps the prefab's button
		// label.
		if(AppRequest.requestType == "AskForLife")
			txtMessageBtnAccept.text = TraductionManager.GetTrad("facebook_btnSendLife");
		else if(AppRequest.requestType == "GiveLife")
			txtMessageBtnAccept.text = TraductionManager.GetTrad("facebook_btnTakeLife");
		else if(AppRequest.requestType.Contains("AskForWood_"))
			txtMessageBtnAccept.text = TraductionManager.GetTrad("facebook_btnSendWood");
		else if(AppRequest.requestType.Contains("GiveWood_"))
			txtMessageBtnAccept.text = TraductionManager.GetTrad("facebook_btnTakeWood");

		txtMessage.text = appRequest.message;

		// The portrait is requested only when the sender's id is found among the known friends.
		FriendData currentFriend = DataManager.GetInstance().GetFriendById(_appRequest.fromId);
		if(currentFriend != null) {
			OnlineTextureLoader.GetInstance().GetTexture(currentFriend.pictureUrl, OnGetPicture);
		}
	}

	void OnGetPicture(Texture2D _picture) {
		if(imgPortrait != null) {
			imgPortrait.sprite = Sprite.Create(_picture, new Rect(0f,0f, _picture.width, _picture.height), new Vector2(.5f,.5f));
		}
	}

    public void Use() {
        parentManager.UseAppRequest(appRequest);
    }
}
