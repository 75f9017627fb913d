using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: what Unity's player does. It registers the scenes and prefabs built from the game's classes,
/// opens the menu scene and takes the touch screen's input as typed commands.
/// </summary>
public static class Host
{
	static bool registered;

	public static void Setup()
	{
		// Invariant culture makes parsing and formatting independent of the device locale, so
		// "wait 0.5" parses and screen coordinates print with a dot, never "0,5".
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Setup may run more than once. Scenes and prefabs are registered only on the first call,
		// but every call reloads the menu.
		if (!registered)
		{
			registered = true;
			Popups.Register();
			MenuScene.Register();
			LevelScene.Register();
		}
		Engine.LoadScene(MenuScene.Name);
		Engine.Step();
	}

	/// <summary>Runs one typed command and returns what it did.</summary>
	public static string Command(string line)
	{
		// Empty entries are dropped, so "tap  10   20" still gives three parts, and a blank line
		// returns "".
		string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return "";
		// A missing argument shows up as IndexOutOfRangeException from a[1] or a[2], and a bad
		// number as FormatException; both are turned into error lines below.
		try
		{
			switch (a[0])
			{
				case "wait":
					Engine.Run(float.Parse(a[1], CultureInfo.InvariantCulture));
					return "waited " + a[1] + " s";
				case "tap":
					Engine.Tap(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture));
					Engine.Step();
					return "tapped " + a[1] + " " + a[2];
				case "press":
					return Press(a[1], a[2]);
				case "screen":
					return Screen();
				case "quit":
					Engine.QuitRequested = true;
					return "bye";
				default:
					return "error: unknown command '" + a[0] + "' (wait S, tap X Y, press NAME METHOD, screen, quit)";
			}
		}
		catch (IndexOutOfRangeException) { return "error: " + a[0] + ": missing argument"; }
		catch (FormatException) { return "error: " + a[0] + ": not a number"; }
	}

	/// <summary>NAME#K picks the K-th active object of that name (clones share theirs).</summary>
	static string Press(string name, string method)
	{
		string[] n = name.Split('#');
		// K is 1-based: "Branch#2" skips one match. A non-numeric K throws FormatException, which
		// Command reports as "not a number".
		GameObject go = n.Length == 1 ? GameObject.Find(name)
			: Engine.SceneObjects.Where(g => g.activeInHierarchy && g.name == n[0]).Skip(int.Parse(n[1]) - 1).FirstOrDefault();
		if (go == null) return "error: press: no active object '" + name + "'";
		Selectable button = go.GetComponent<Selectable>();
		// A non-interactable Selectable refuses the press before any method runs, as a player's
		// tap would.
		if (button != null && !button.interactable) return "refused: " + name + " is not interactable";
		foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
		{
			// Only public, parameterless instance methods count. The first component in
			// GetComponents order that has one runs, and the others are never called.
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
			if (m == null) continue;
			// Reflection wraps what the method throws in TargetInvocationException, so the inner
			// exception's type and message are reported.
			try { m.Invoke(b, null); }
			catch (TargetInvocationException e) { return "error: press " + name + " " + method + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message; }
			Engine.Step();
			return "pressed " + name + " " + method;
		}
		return "error: press: '" + name + "' has no public method " + method + "()";
	}

	/// <summary>The colours a player sees on the chameleon, an insect or a branch.</summary>
	static string Colours(GameObject go, Cameleon_Color cameleon)
	{
		Abstract_Insecte_Color insect = go.GetComponent<Abstract_Insecte_Color>();
		Branche_Color branche = go.GetComponent<Branche_Color>();
		// The chameleon is checked first, so an object carrying several colour components reports
		// only one set.
		if (cameleon != null) return ", body " + cameleon.bodyColor + ", mark " + cameleon.markColor;
		if (insect != null) return ", " + string.Join("+", insect.GetColors());
		return branche != null ? ", " + branche.Color : "";
	}

	/// <summary>What a player sees: the scene, the texts and buttons shown, and where world objects stand on screen.</summary>
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		Camera cam = Camera.main;
		foreach (GameObject go in Engine.SceneObjects.Where(g => g.activeInHierarchy))
		{
			Text text = go.GetComponent<Text>();
			Selectable button = go.GetComponent<Selectable>();
			string off = button != null && !button.interactable ? " (off)" : "";
			// A visible label wins. A button is listed in brackets only when it has no visible
			// text.
			if (text != null && text.enabled && text.text.Length > 0) sb.Append("  " + go.name + ": " + text.text.Replace("\n", " / ") + off + "\n");
			else if (button != null) sb.Append("  [" + go.name + "]" + off + "\n");
			Image image = go.GetComponent<Image>();
			// Images are listed only for objects without Text. A fillAmount of 0.25 prints " 25%".
			if (text == null && image != null && image.enabled && image.sprite != null)
				sb.Append("  " + go.name + ": image " + image.sprite.name + (image.color == Color.white ? "" : " (tinted)")
					+ (image.fillAmount < 1f ? string.Format(CultureInfo.InvariantCulture, " {0:0}%", image.fillAmount * 100f) : "") + "\n");
			Collider2D col = go.GetComponent<Collider2D>();
			Cameleon_Color cameleon = go.GetComponent<Cameleon_Color>();
			// Enabled 2D colliders get a screen position, and so does the chameleon even without a
			// collider.
			if (cam != null && (col != null && col.enabled || cameleon != null))
			{
				Vector3 p = cam.WorldToScreenPoint(go.transform.position);
				sb.Append(string.Format(CultureInfo.InvariantCulture, "  {0} at {1:0} {2:0}{3}\n", go.name, p.x, p.y, Colours(go, cameleon)));
			}
		}
		return sb.ToString().TrimEnd();
	}
}
