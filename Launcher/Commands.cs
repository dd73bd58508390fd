// The start's commands, one a line: wait SECONDS, send PATH METHOD [ARG], type PATH TEXT, key KEYCODE, show [PATH], quit.
// A PATH holding spaces is written in double quotes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Commands
{
	static readonly Stopwatch clock = Stopwatch.StartNew();

	// The handlers that only a payment's success runs (BasePlatformPay.PaySucc's broadcasts); refused like PaySucc.
	static readonly HashSet<string> paidHandlers = new HashSet<string> { "NewbeeGiftMgr.Recieve", "RoleShopNew.FullLevel",
		"ShopRolePowerInfo.FullLevel", "FirstPayBundle.CloseAndHideButton", "StarGiftDialog.CloseAndHideButton" };
	const string billingOnly = "send: {0} is the billing service's answer, it cannot be sent";

	// Runs one command line; returns what it prints (empty when nothing).
	public static string Run(string line)
	{
		string rest, command = Next(line, out rest);
		try
		{
			switch (command)
			{
				case "":
					return "";
				case "wait":
					Wait(double.Parse(rest, CultureInfo.InvariantCulture));
					return "";
				case "send":
					return Send(rest);
				case "type":
					return Type(rest);
				case "key":
					EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
					return "";
				case "show":
					return Show(rest);
				case "quit":
					Application.Quit();
					return "";
			}
			return "unknown command " + command + ": wait, send, type, key, show, quit";
		}
		catch (Exception e)
		{
			return "[error] " + (e is TargetInvocationException ? e.InnerException : e);
		}
	}

	// One frame, then the rest of a 30th of a second.
	public static void Frame()
	{
		long start = clock.ElapsedMilliseconds;
		EngineHost.RunFrame();
		int rest = 33 - (int)(clock.ElapsedMilliseconds - start);
		if (rest > 0)
		{
			Thread.Sleep(rest);
		}
	}

	// Keeps running frames in real time for the given seconds.
	public static void Wait(double seconds)
	{
		long end = clock.ElapsedMilliseconds + (long)(seconds * 1000);
		while (clock.ElapsedMilliseconds < end && !EngineHost.QuitRequested)
		{
			Frame();
		}
	}

	// A tap on a button wired to METHOD, or a plug-in's callback: SendMessage on an active object; on an inactive one
	// (a closed dialog) the method is called as the button's event would call it. ARG is one argument, or one per word.
	static string Send(string args)
	{
		string rest, path = Next(args, out rest), method = Next(rest, out rest);
		if (method == "PaySucc" || method == "PayFail" || method == "PayCancel")
		{
			return string.Format(billingOnly, method);
		}
		GameObject go = Lookup(path);
		if (go == null)
		{
			return "send: no object " + path;
		}
		string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
		{
			for (System.Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					object[] values = ps.Length == (rest == "" ? 0 : 1) ? (rest == "" ? new object[0] : new object[] { rest })
						: ps.Length == words.Length ? words : null;
					if (m.Name != method || values == null)
					{
						continue;
					}
					if (paidHandlers.Contains(t.Name + "." + method))
					{
						return string.Format(billingOnly, method);
					}
					values = values.Select((v, i) => Convert.ChangeType(v, ps[i].ParameterType, CultureInfo.InvariantCulture)).ToArray();
					if (go.activeInHierarchy && ps.Length <= 1)
					{
						go.SendMessage(method, ps.Length == 0 ? null : values[0]);
					}
					else
					{
						m.Invoke(script, values);
					}
					return "";
				}
			}
		}
		return "send: no script of " + path + " has " + method + " taking " + words.Length + " argument(s)";
	}

	static string Type(string args)
	{
		string text, path = Next(args, out text);
		GameObject go = Lookup(path);
		if (go == null)
		{
			return "type: no object " + path;
		}
		UIInput input = go.GetComponent<UIInput>();
		input.value = text;
		input.label.text = text;
		return "";
	}

	// The active objects under PATH (all roots without one), indented, with the game's scripts on them, each label's
	// text and each sprite's name.
	static string Show(string args)
	{
		string rest, path = Next(args, out rest);
		GameObject go = path == "" ? null : Lookup(path);
		if (go == null && path != "")
		{
			return "show: no object " + path;
		}
		if (go != null && !go.activeInHierarchy)
		{
			return "show: " + go.name + " is not active";
		}
		StringBuilder text = new StringBuilder();
		foreach (GameObject top in go == null ? EngineHost.Roots : new List<GameObject> { go })
		{
			Print(top, 0, text);
		}
		return text.ToString().TrimEnd();
	}

	static void Print(GameObject go, int depth, StringBuilder text)
	{
		if (!go.activeSelf)
		{
			return;
		}
		text.Append(' ', depth * 2).Append(go.name);
		string[] scripts = go.GetComponents<MonoBehaviour>().Where(m => m.GetType().Assembly == typeof(Player).Assembly)
			.Select(m => m.GetType().Name).ToArray();
		if (scripts.Length > 0)
		{
			text.Append(" (").Append(string.Join(", ", scripts)).Append(')');
		}
		foreach (UILabel label in go.GetComponents<UILabel>())
		{
			text.Append(" \"").Append(label.text).Append('"');
		}
		foreach (UISprite sprite in go.GetComponents<UISprite>())
		{
			text.Append(" [").Append(sprite.spriteName).Append(']');
		}
		text.AppendLine();
		foreach (Transform child in go.transform)
		{
			Print(child.gameObject, depth + 1, text);
		}
	}

	// The object at PATH without making any: "/A/B" from a root, "A/B" at any depth; "B#2" is the second child named B.
	static GameObject Lookup(string path)
	{
		string[] names = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		IEnumerable<Transform> starts = EngineHost.Roots.Select(r => r.transform);
		if (!path.StartsWith("/"))
		{
			starts = starts.SelectMany(Tree);
		}
		foreach (Transform start in names.Length == 0 ? starts.Take(0) : Named(starts, names[0]))
		{
			Transform t = start;
			foreach (string name in names.Skip(1))
			{
				t = t == null ? null : Named(t.Cast<Transform>(), name).FirstOrDefault();
			}
			if (t != null)
			{
				return t.gameObject;
			}
		}
		return null;
	}

	static IEnumerable<Transform> Named(IEnumerable<Transform> ts, string name)
	{
		int hash = name.LastIndexOf('#'), n = 1;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
		{
			name = name.Substring(0, hash);
		}
		return ts.Where(t => t.name == name).Skip(n - 1);
	}

	static IEnumerable<Transform> Tree(Transform t)
	{
		return new[] { t }.Concat(t.Cast<Transform>().SelectMany(Tree));
	}

	// The first word of s (or its double-quoted start) and, in rest, what follows it.
	static string Next(string s, out string rest)
	{
		s = s.Trim();
		bool quoted = s.StartsWith("\"");
		int end = quoted ? s.IndexOf('"', 1) : s.IndexOf(' ');
		if (end < 0)
		{
			end = s.Length;
		}
		rest = end < s.Length ? s.Substring(end + 1).Trim() : "";
		return quoted ? s.Substring(1, end - 1) : s.Substring(0, end);
	}
}
