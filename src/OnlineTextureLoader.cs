using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// Pictures from URLs (friends' portraits), each downloaded once and kept; a picture that cannot be
/// had gives a blank texture. Kept across scene loads.
/// </summary>
public class OnlineTextureLoader : MonoBehaviour
{
	static OnlineTextureLoader Instance;

	public delegate void TextureDelegate(Texture2D _texture);

	static HttpClient client = new HttpClient() { Timeout = System.TimeSpan.FromSeconds(10) };

	Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
	Dictionary<string, TextureDelegate> waiting = new Dictionary<string, TextureDelegate>();

	public static OnlineTextureLoader GetInstance()
	{
		if (Instance == null)
		{
			GameObject go = GameObject.Find("OnlineTextureLoader");
			if (go == null)
			{
				go = new GameObject();
				go.name = "OnlineTextureLoader";
				go.AddComponent<OnlineTextureLoader>();
			}
			Instance = go.GetComponent<OnlineTextureLoader>();
		}
		return Instance;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// A kept picture answers at once; callers asking while it downloads are all answered when it
	/// ends.
	/// </summary>
	public void GetTexture(string _url, TextureDelegate _callback)
	{
		if (textures.ContainsKey(_url))
		{
			_callback(textures[_url]);
		}
		else if (waiting.ContainsKey(_url))
		{
			waiting[_url] += _callback;
		}
		else
		{
			waiting.Add(_url, _callback);
			StartCoroutine(Download(_url));
		}
	}

	IEnumerator Download(string _url)
	{
		Texture2D texture = new Texture2D(2, 2);
		if (_url.StartsWith("http://") || _url.StartsWith("https://"))
		{
			Task<byte[]> download = client.GetByteArrayAsync(_url);
			while (!download.IsCompleted)
				yield return null;
			if (download.Status == TaskStatus.RanToCompletion)
				texture.LoadImage(download.Result);
		}
		textures.Add(_url, texture);

		TextureDelegate callbacks = waiting[_url];
		waiting.Remove(_url);
		callbacks(texture);
	}
}
