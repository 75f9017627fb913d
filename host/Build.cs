using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the scene files would hold: small helpers that create objects, as the host's scene builders
/// lay them out in code.
/// </summary>
public static class Build
{
	/// <summary>A new active object under parent (or at the root).</summary>
	public static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = parent != null && Engine.IsPrefab(parent) ? Engine.NewPrefab(name) : new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform);
		return go;
	}

	/// <summary>A new object under parent carrying T.</summary>
	public static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static Text Text(string name, GameObject parent, string text = "")
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>A Text whose content comes from the language file, as UITextTrad does in the scenes.</summary>
	public static Text Trad(string name, GameObject parent, string textId)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<Text>();
		go.AddComponent<UITextTrad>().textId = textId;
		return go.GetComponent<Text>();
	}

	public static Image Image(string name, GameObject parent)
	{
		return Add<Image>(name, parent);
	}

	/// <summary>A button object, reached with `press NAME METHOD`.</summary>
	public static GameObject Button(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<Image>();
		go.AddComponent<Button>();
		return go;
	}

	/// <summary>An inactive object: components added to it wake when it is first shown.</summary>
	public static GameObject Hidden(string name, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
		go.SetActive(false);
		return go;
	}
}
