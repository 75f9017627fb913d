/*
 * Keeps one persistent object that loads an XML language file into a key-to-text table and answers
 * text lookups. Awake loads the file named after the system language, falling back to
 * defaultLanguage. GetTrad finds or creates the instance and then looks up a key.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class TraductionManager : MonoBehaviour
{
	private static TraductionManager Instance;

	public TextAsset defaultLanguage;
	public TextAsset[] languages;

	private TextAsset currentLanguage;

	private Hashtable hashTrad = new Hashtable();

	public static TraductionManager GetInstance()
	{
		// A scene object named TraductionManager is looked up first. Otherwise the prefab from
		// Resources is instantiated and renamed, because Instantiate adds "(Clone)" to the name.
		if(Instance == null)
		{
			var obj = GameObject.Find("TraductionManager");

			if(obj == null)
			{
				obj = Instantiate(Resources.Load("TraductionManager")) as GameObject;
				obj.name = "TraductionManager";
			}

			Instance = obj.GetComponent<TraductionManager>();
		}

		return Instance;
	}

	public static string GetTrad(string _key)
	{
		return GetInstance().GetTraduction(_key);
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);

		// The system language becomes a name such as "French", which must match a TextAsset name
		// in languages.
		LoadLanguage(Application.systemLanguage.ToString());
	}

	public string GetCurrentLanguage()
	{
		return currentLanguage.name;
	}

	public string GetCurrentISO6391Language()
	{
		var lang = "EN";

		// Any other language name falls back to "EN".
		switch(currentLanguage.name)
		{
		case "French" : lang = "FR";break;
		case "Spanish" : lang = "ES";break;
		}

		return lang;
	}

	/// <summary>
	/// Loads the language.
	/// </summary>
	/// <param name="_lang">(SystemLanguage) The enum of the language : systemLanguage.</param>
	public void LoadLanguage(string _lang)
	{
		var tA = GetTextAssetWithName(_lang);

		if(tA != null)
		{
			LoadLanguageFile(tA);
		}
		else
		{
			Debug.LogError("No text asset file for language " + _lang);
		}
	}

	private TextAsset GetTextAssetWithName(string _name)
	{
		foreach(TextAsset ta in languages)
		{
			if(ta.name == _name)
				return ta;
		}

		// Because of this fallback, LoadLanguage's error branch is reached only when
		// defaultLanguage is unassigned.
		Debug.LogError("No language " + _name + " take default");

		return defaultLanguage;
	}

	private void LoadLanguageFile(TextAsset _textAsset)
	{
		currentLanguage = _textAsset;

		PlayerPrefs.SetString("language", _textAsset.name);

		XmlDocument doc = new XmlDocument();
		// Setting the resolver to null stops the parser from fetching external DTDs or entities.
		doc.XmlResolver = null;
		doc.LoadXml(currentLanguage.text);

		XmlNodeList lstStringsNode = doc.GetElementsByTagName("string");
		// The table is cleared, so loading a second language replaces the first one's texts.
		hashTrad.Clear();
		foreach(XmlNode stringNode in lstStringsNode)
		{
			AddToHash(stringNode.Attributes["name"].Value, stringNode.InnerText);
		}
	}

	private void AddToHash(string _Key, string _Value)
	{
		// On a duplicate key, the first value is kept and later ones are only logged.
		if(hashTrad.ContainsKey(_Key))
		{
			Debug.LogError("Traduction file " + currentLanguage.name + " already content a key : " + _Key);
		}
		else
		{
			hashTrad.Add(_Key, _Value);
		}
	}
	
	public string GetTraduction(string _Key)
	{
		if(hashTrad.ContainsKey(_Key))
		{
			return hashTrad[_Key].ToString();
		}
		else
		{
			// Missing keys return this text, so a bad key appears on screen instead of throwing.
			return "No traduction";
		}
	}
}
