/*
 * Plays the built scenes as a player would, from one text command at a time. The constructor
 * resets the engine loop, points preferences at a file, registers the scenes for the named
 * project, loads Menu and runs it briefly. Do splits a line into words and sends it to Click,
 * Press, a key press, a timed wait, Show or Set, and turns any exception into an "error:" line.
 * Most actions end with EngineLoop.Run(ActionTime), so their effects play out before the next
 * command. Reflection helpers find types in three assemblies and reach members through
 * "Type.member" names.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// What a player (and the editor's inspector) does: the commands of the start.
public class Player
{
	/// <summary>
	/// Seconds of play run after each action, so animations and page changes finish before the next
	/// command.
	/// </summary>
	const float ActionTime = 0.5f;

	public Player(string game, string prefsFile)
	{
		EngineLoop.Reset();
		PlayerPrefs.FilePath = prefsFile;
		// Enum.Parse is case-sensitive and throws on an unknown game name. The constructor is
		// outside Do's catch, so a bad name is not reported as an "error:" line.
		Scenes.Register((BadAssBot.enumProjects)Enum.Parse(typeof(BadAssBot.enumProjects), game));
		EngineLoop.LoadScene("Menu");
		EngineLoop.Run(ActionTime);
	}

	public string Do(string line)
	{
		// Repeated spaces are dropped. A blank line returns an empty string rather than "ok".
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
		{
			return "";
		}
		try
		{
			switch (w[0])
			{
				case "click":
					// All words after the member are joined with single spaces into one argument,
					// so "click X a b" passes "a b".
					Click(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
					break;
				case "tap":
				case "swap":
				case "link":
					// The remaining words must be integers read as x y pairs. A single number
					// makes Press index past the array, which is reported as an error; an odd last
					// number is ignored.
					Press(w.Skip(1).Select(int.Parse).ToArray());
					break;
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
					EngineLoop.Run(ActionTime);
					break;
				case "wait":
					// Uses the invariant culture, so "0.5" parses the same on every machine.
					EngineLoop.Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture));
					break;
				case "show":
					return Show();
				case "set":
					Set(w[1], string.Join(" ", w.Skip(2)));
					break;
				default:
					return "unknown command: " + w[0] + "\n";
			}
		}
		catch (Exception e)
		{
			// Invoke wraps a thrown exception in TargetInvocationException, so the inner
			// exception's message is shown instead. A missing word shows up as the
			// index-out-of-range message.
			return "error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message + "\n";
		}
		return "ok\n";
	}

	static Type FindType(string name)
	{
		// The assemblies are searched in order: the game's, PluginScript's, then Unity's. Names
		// must be full type names.
		foreach (Assembly a in new[] { typeof(GameManager).Assembly, typeof(PluginScript).Assembly, typeof(GameObject).Assembly })
		{
			Type t = a.GetType(name);
			if (t != null)
			{
				return t;
			}
		}
		throw new Exception("no type " + name);
	}

	static void Split(string member, out Type type, out string name)
	{
		// LastIndexOf splits "A.B.c" into type "A.B" and member "c". Without a dot, Substring(0,
		// -1) throws. Click checks for a dot first, but Set does not.
		int dot = member.LastIndexOf('.');
		type = FindType(member.Substring(0, dot));
		name = member.Substring(dot + 1);
	}

	static object Convert(string value, Type to)
	{
		// Uses the invariant culture, so "1.5" parses as one and a half on any machine.
		return System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
	}

	static Component Active(Type type)
	{
		// FindObjectOfType looks only at active objects, so the component must be on screen.
		Component c = UnityEngine.Object.FindObjectOfType(type) as Component;
		if (c == null)
		{
			throw new Exception("nothing on screen has " + type.Name);
		}
		return c;
	}

	// A UI button wired to that public method; a name that is no Type.Method presses the Button of the object so named
	// (one whose listener the code adds itself, e.g. BottomAutoPromo).
	void Click(string member, string arg)
	{
		if (member.IndexOf('.') < 0)
		{
			// The argument is joined back on, so a button whose name contains a space can still be
			// pressed with "click Name part".
			string named = arg == null ? member : member + " " + arg;
			Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == named);
			if (button == null)
			{
				throw new Exception("no button named " + named);
			}
			button.onClick.Invoke();
			EngineLoop.Run(ActionTime);
			return;
		}
		Type type;
		string name;
		Split(member, out type, out name);
		// Keeps methods whose required parameters number no more than the arguments given (0 or 1)
		// and whose total parameters number at least that. The one with the fewest parameters
		// wins. With argument "3", both Foo(int) and Foo(int, bool = false) qualify, and Foo(int)
		// is chosen.
		MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
			.Where(x => x.Name == name && x.GetParameters().Count(p => !p.IsOptional) <= (arg == null ? 0 : 1) && x.GetParameters().Length >= (arg == null ? 0 : 1))
			.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
		Component target = null;
		if (m == null && arg != null)
		{
			// A parameterless method with an argument: the button of the object so named (or inside it).
			m = type.GetMethod(name, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
			// The object whose own name or any ancestor's name matches the argument becomes the
			// target instead of the first active component.
			target = UnityEngine.Object.FindObjectsOfType(type).Cast<Component>().FirstOrDefault(c => Named(c.transform, arg));
			if (m != null && target == null)
			{
				throw new Exception("nothing on screen named " + arg + " has " + type.Name);
			}
			// The argument has been used to choose the target, so clearing it keeps it from being
			// passed as a parameter.
			arg = null;
		}
		if (m == null)
		{
			throw new Exception("no button for " + member);
		}
		ParameterInfo[] ps = m.GetParameters();
		// The first parameter is converted from the argument; the rest, or all of them when there
		// is no argument, take their declared defaults.
		object[] args = ps.Select((p, i) => i == 0 && arg != null ? Convert(arg, p.ParameterType) : p.DefaultValue).ToArray();
		// A static method is called with no target. Otherwise the named target is used, or else
		// the first active component of the type.
		m.Invoke(m.IsStatic ? null : target ?? Active(type), args);
		EngineLoop.Run(ActionTime);
	}

	static bool Named(Transform t, string name)
	{
		// Walks up through the parents; true if the object or any ancestor has the name.
		return t != null && (t.name == name || Named(t.parent, name));
	}

	// What the editor's inspector sets: a field of the scene's component (or a static one).
	void Set(string member, string value)
	{
		Type type;
		string name;
		Split(member, out type, out name);
		// Includes private fields, so anything the inspector could show can be set.
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		FieldInfo f = type.GetField(name, all);
		if (f == null)
		{
			throw new Exception("no field " + member);
		}
		// No frames run after this, so the new value takes effect during the next command's
		// frames.
		f.SetValue(f.IsStatic ? null : Active(type), Convert(value, f.FieldType));
	}

	// Press on the first slot of the x, y pairs, drag through the others and release: a tap for one slot.
	void Press(int[] xy)
	{
		// Holds the button down for two frames on the first slot before any movement.
		Input.SetMousePosition(SlotOnScreen(xy[0], xy[1]));
		Input.SetMouseButton(true);
		EngineLoop.Frame();
		EngineLoop.Frame();
		// Each pair after the first is a new waypoint. A segment is crossed in four frames at 1/4,
		// 2/4, 3/4 and 1 of the way, so the drag ends exactly on each slot. "tap 2 3" only presses
		// and releases.
		for (int k = 2; k + 1 < xy.Length; k += 2)
		{
			Vector3 a = SlotOnScreen(xy[k - 2], xy[k - 1]);
			Vector3 b = SlotOnScreen(xy[k], xy[k + 1]);
			for (int i = 1; i <= 4; i++)
			{
				Input.SetMousePosition(Vector3.Lerp(a, b, i / 4f));
				EngineLoop.Frame();
			}
		}
		Input.SetMouseButton(false);
		EngineLoop.Run(ActionTime);
	}

	static Vector3 SlotOnScreen(int x, int y)
	{
		// Outside a level there is no FieldAssistant, so this also reports "no slot".
		Slot slot = FieldAssistant.main ? FieldAssistant.main.GetSlot(x, y) : null;
		if (!slot)
		{
			throw new Exception("no slot " + x + " " + y);
		}
		// Uses the control camera that Main2 wires to the field camera.
		return ControlAssistant.main.controlCamera.WorldToScreenPoint(slot.transform.position);
	}

	public string Show()
	{
		return ScreenView.Describe();
	}
}
