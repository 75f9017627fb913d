using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads scenes, and keeps parameters across the load (the level to show on the map, the victory,
/// the boosters taken): values are kept as text until deleted.
/// </summary>
public static class SceneLoader
{
	static Dictionary<string, string> parameter = new Dictionary<string, string>();

	public static void SetParameter(string _key, object _value)
	{
		parameter[_key] = _value.ToString();
	}

	/// <summary>
	/// Null when the key was never set or has been deleted.
	/// </summary>
	public static string GetParameter(string _key)
	{
		string value;
		if (parameter.TryGetValue(_key, out value))
			return value;
		return null;
	}

	public static void DeleteParameter(string _key)
	{
		parameter.Remove(_key);
	}

	public static void LoadScene(string _sceneName)
	{
		Application.LoadLevel(_sceneName);
	}
}
