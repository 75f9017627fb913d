/*
 * Keeps exactly one grid element per insect type under this object, and creates, updates or
 * destroys each element by its type. Adding a type that is already present, or updating or
 * removing a missing type, only logs an error.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Affichage de la grille pour le gameobject total
/// </summary>
public class UI_GridInsects : MonoBehaviour {

	/// <summary>
	/// Le prefab d'un element
	/// </summary>
	public UI_GridInsectElement gridElementPrefab;
	
	/// <summary>
	/// Each key's element is a child of this object, and its entry is removed when the element is
	/// destroyed.
	/// </summary>
	private Dictionary<Insecte_Base.TypeInsect,UI_GridInsectElement> gridInsectsElementsDictionary = new Dictionary<Insecte_Base.TypeInsect,UI_GridInsectElement>();

	public void AddInsectElement(Insecte_Base.TypeInsect _type, int _statQuantity){
		if(!gridInsectsElementsDictionary.ContainsKey(_type)){
			UI_GridInsectElement element = Instantiate(gridElementPrefab);
			element.transform.SetParent(transform);
			// By default SetParent keeps the world transform, which can alter the local scale, so
			// the scale is reset to 1.
			element.transform.localScale = new Vector3(1,1,1);
			
			element.Init(_type,_statQuantity);
			
			gridInsectsElementsDictionary.Add(_type, element);
		}else{
			Debug.LogError(_type + " already defined.");
		}
	}

	public void UpdateInsectElement(Insecte_Base.TypeInsect _type, int _newQuantity){
		if(gridInsectsElementsDictionary.ContainsKey(_type)){
			gridInsectsElementsDictionary[_type].SetQuantity(_newQuantity);
		}else{
			Debug.LogError("Pas d'élément " + _type);
		}
	}

	public void RemoveInsectElement(Insecte_Base.TypeInsect _type){
		if(gridInsectsElementsDictionary.ContainsKey(_type)){
			Destroy(gridInsectsElementsDictionary[_type].gameObject);
			gridInsectsElementsDictionary.Remove(_type);
		}else{
			Debug.LogError("Pas d'élément " + _type);
		}
	}

	public void Show(){
		gameObject.SetActive (true);
	}

	public void Hide(){
		gameObject.SetActive (false);
	}
}
