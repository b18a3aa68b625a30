using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>The host's typed commands: what the player's frames, the renderer, touches and scene-wired buttons do.</summary>
public static class Shell
{
	/// <summary>Runs one command line; returns what it prints.</summary>
	public static string Execute(string line)
	{
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		switch (w[0])
		{
		case "frames":
			for (int i = int.Parse(w[1]); i > 0 && !Engine.quitRequested; i--)
			{
				// a frame takes 1/30 s on the phone: while the server has not answered, wait that long
				System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
				Engine.Frame();
				while (WWW.InFlight > 0 && clock.ElapsedMilliseconds < 1000 * Engine.FrameTime) System.Threading.Thread.Sleep(1);
			}
			return "";
		case "screen":
			StringBuilder sb = new StringBuilder();
			if (w.Length > 1) Print(Find(w[1]).transform, 0, sb);
			else foreach (GameObject g in Engine.Roots()) if (g.activeSelf) Print(g.transform, 0, sb);
			return sb.ToString();
		case "tap":
			// the rest of the line is the path (names made by the code may hold spaces); a button not shown takes no touch
			string path = string.Join(" ", w.Skip(1));
			GameObject tapped = Find(path);
			if (!tapped.activeInHierarchy) return "not shown: " + path + "\n";
			tapped.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			break;
		case "type":
			// the phone's keyboard: the rest of the line is the input's text
			Find(w[1]).GetComponent<UIInput>().value = string.Join(" ", w.Skip(2));
			break;
		case "call":
			Call(Find(w[1]), w[2], w.Skip(3).ToArray());
			break;
		case "key":
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
			break;
		case "touch":
			Input.SetTouch(float.Parse(w[1]), float.Parse(w[2]));
			break;
		case "release":
			Input.Release();
			break;
		case "pause":
		case "resume":
			// the phone leaves the app (home button, another app) or comes back to it
			Engine.SendToAll("OnApplicationPause", w[0] == "pause");
			return "";
		case "quit":
			Engine.quitRequested = true;
			break;
		default:
			return "unknown command: " + w[0] + "\n";
		}
		Engine.EndOfFrame();
		return "";
	}

	/// <summary>A root object's name, then the rest as Transform.Find takes it.</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split(new[] { '/' }, 2);
		foreach (GameObject root in Engine.Roots().OrderBy(g => !g.activeSelf))
		{
			if (root.name != parts[0]) continue;
			if (parts.Length == 1) return root;
			Transform t = root.transform.Find(parts[1]);
			if (t != null) return t.gameObject;
		}
		throw new ArgumentException("no object at " + path);
	}

	static void Call(GameObject g, string method, string[] args)
	{
		bool found = false;
		foreach (Component c in g.GetComponents<MonoBehaviour>())
			for (Type t = c.GetType(); t != null && !found; t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				if (m == null) continue;
				found = true;
				object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
				if (m.Invoke(c, values) is System.Collections.IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e);
			}
		if (!found) throw new ArgumentException("no method " + method + " on " + g.name);
	}

	static object Convert(string s, Type t)
	{
		if (t.IsEnum) return Enum.Parse(t, s);
		if (t == typeof(string)) return s;
		return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
	}

	static void Print(Transform t, int depth, StringBuilder sb)
	{
		// an atlas is art, not drawn by itself
		if (t.childCount == 0 && t.gameObject.GetComponents<Component>().All(c => c is Transform || c is UIAtlas)) return;
		sb.Append(new string(' ', depth * 2)).Append(t.gameObject.name);
		foreach (Component c in t.gameObject.GetComponents<Component>())
		{
			if (c is UILabel l && l.enabled) sb.Append(" [\"").Append(l.text).Append("\"]");
			if (c is UIInput i) sb.Append(" [\"").Append(i.value).Append("\"]");
			if (c is UISprite s && s.enabled) sb.Append(" <").Append(s.spriteName).Append(">");
			// where a finger touches it (`touch X Y`)
			if (c is BoxCollider b && b.enabled) sb.Append(" @").Append(Mathf.RoundToInt(t.position.x)).Append(',').Append(Mathf.RoundToInt(t.position.y));
		}
		sb.Append('\n');
		foreach (Transform c in t) if (c.gameObject.activeSelf) Print(c, depth + 1, sb);
	}
}
