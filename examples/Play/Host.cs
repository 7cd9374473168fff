// What the host does: loads a mode's scene and turns commands into input, frames and inspector
// reads and writes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Play
{
	public static class Host
	{
		/// <summary>
		/// Maps each name that Load accepts to the action that builds its scene; a name not listed
		/// here makes Load return false.
		/// </summary>
		public static readonly Dictionary<string, Action> Modes = new Dictionary<string, Action>
		{
			{ "road", RoadMode.Build },
			{ "taptre", TapTreMode.Build },
			{ "truck", TruckMode.Build },
			{ "jam", JamMode.Build },
			{ "racing", RacingMode.Build },
		};

		public static bool Load(string mode)
		{
			Action build;
			if (!Modes.TryGetValue(mode, out build)) return false;
			Scene.Load(build);
			return true;
		}

		// wait S | key K | hold K S | click X Y | tap NAME | drag X1 Y1 X2 Y2 (or drag NAME NAME) | type TEXT
		// | set NAME COMPONENT FIELD VALUE | show NAME COMPONENT MEMBER
		public static void Do(string line)
		{
			var w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			switch (w[0])
			{
				case "wait": Scene.Run(F(w[1])); break;
				case "key": Key(Input.Code(w[1]), 0); break;
				case "hold": Key(Input.Code(w[1]), F(w[2])); break;
				case "click": Click(new Vector3(F(w[1]), F(w[2]), 0)); break;
				case "tap": Click(ScreenPoint(w[1])); break;
				case "drag":
					// Exactly two arguments are taken as object names; any other count is read as
					// four screen coordinates.
					if (w.Length == 3) Drag(ScreenPoint(w[1]), ScreenPoint(w[2]));
					else Drag(new Vector3(F(w[1]), F(w[2]), 0), new Vector3(F(w[3]), F(w[4]), 0));
					break;
				// The text is cut from the trimmed line after the five characters of "type ", so
				// runs of spaces inside it survive; "type  a b" gives " a b".
				case "type": Input.Type(line.Trim().Substring(5)); Scene.Step(); break;
				case "set": Set(w[1], w[2], w[3], string.Join(" ", w.Skip(4))); break;
				case "show": Console.WriteLine(w[1] + " " + w[2] + " " + w[3] + " = " + Show(Get(w[1], w[2]), w[3])); break;
				default: throw new ArgumentException("unknown command " + w[0]);
			}
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>
		/// Holds for the given seconds, or for one frame when seconds is zero or less, then
		/// releases and steps once more so the release gets its own frame.
		/// </summary>
		public static void Key(KeyCode k, float seconds)
		{
			Input.Press(k);
			if (seconds > 0) Scene.Run(seconds); else Scene.Step();
			Input.Release(k);
			Scene.Step();
		}

		/// <summary>
		/// Mouse button and touch are set together so code reading either sees the same press: one
		/// frame down, then one frame up.
		/// </summary>
		public static void Click(Vector3 p)
		{
			Input.MoveMouse(p);
			Input.SetTouch(p, TouchPhase.Began);
			Input.Press(KeyCode.Mouse0);
			Scene.Step();
			Input.SetTouch(p, TouchPhase.Ended);
			Input.Release(KeyCode.Mouse0);
			Scene.Step();
		}

		/// <summary>
		/// The pointer moves in ten equal steps, one frame each, and ends exactly on the target:
		/// from (0,0) to (100,0) it visits x 10, 20, ... 100, twelve frames in all.
		/// </summary>
		public static void Drag(Vector3 from, Vector3 to)
		{
			Input.MoveMouse(from);
			Input.SetTouch(from, TouchPhase.Began);
			Input.Press(KeyCode.Mouse0);
			Scene.Step();
			for (int i = 1; i <= 10; i++)
			{
				Vector3 p = from + (to - from) * (i / 10f);
				Input.MoveMouse(p);
				Input.SetTouch(p, TouchPhase.Moved);
				Scene.Step();
			}
			Input.SetTouch(to, TouchPhase.Ended);
			Input.Release(KeyCode.Mouse0);
			Scene.Step();
		}

		// the screen point of a named object, through the camera that sees it
		// NAME, or NAME#K for the K-th object of that name (from 0), as clones share theirs
		public static GameObject Find(string name)
		{
			// LastIndexOf lets a name itself contain #; "crate#2" gives the third object named
			// crate, and an index past the end gives null.
			int i = name.LastIndexOf('#');
			if (i < 0) return Scene.Find(name);
			var all = Scene.FindAll(name.Substring(0, i));
			int k = int.Parse(name.Substring(i + 1));
			return k < all.Length ? all[k] : null;
		}

		public static Vector3 ScreenPoint(string name)
		{
			var go = Find(name);
			if (go == null) throw new ArgumentException("no object " + name);
			var r = go.GetComponent<Renderer>();
			Vector3 p = go.GetComponent<Collider>() != null ? go.GetComponent<Collider>().bounds.center : go.transform.position;
			// Cameras are tried from highest depth down, and the first one wins if the point is in
			// front of it (viewport z > 0) and its x and y fall inside 0..1; if none qualifies,
			// Camera.main is used.
			var cam = Camera.allCameras.OrderByDescending(c => c.depth).FirstOrDefault(c => c.WorldToViewportPoint(p).z > 0 && new Rect(0, 0, 1, 1).Contains(c.WorldToViewportPoint(p))) ?? Camera.main;
			var s = cam.WorldToScreenPoint(p);
			return new Vector3(s.x, s.y, 0);
		}

		public static object Get(string name, string component)
		{
			var go = Find(name);
			if (go == null) throw new ArgumentException("no object " + name);
			if (component == "GameObject") return go;
			var c = go.GetComponent(component);
			if (c == null) throw new ArgumentException(name + " has no " + component);
			return c;
		}

		/// <summary>
		/// Follows a dotted path such as transform.position, and at each step takes a field of any
		/// visibility if there is one, otherwise a property; an array at the end prints as [a, b,
		/// c].
		/// </summary>
		public static object Show(object target, string member)
		{
			object v = target;
			foreach (var m in member.Split('.'))
			{
				var t = v.GetType();
				var f = t.GetField(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				v = f != null ? f.GetValue(v) : t.GetProperty(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(v);
			}
			var a = v as Array;
			return a != null ? "[" + string.Join(", ", a.Cast<object>()) + "]" : v;
		}

		public static void Set(string name, string component, string member, string value)
		{
			var target = Get(name, component);
			var t = target.GetType();
			var f = t.GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// Properties are looked up with the default flags, so unlike fields only public ones
			// can be set.
			var p = f == null ? t.GetProperty(member) : null;
			var type = f != null ? f.FieldType : p.PropertyType;
			object v;
			// A Vector3 is written as three comma-separated numbers, e.g. "1,2.5,0"; other types
			// go through Convert.ChangeType with invariant culture.
			if (type == typeof(Vector3)) { var n = value.Split(',').Select(F).ToArray(); v = new Vector3(n[0], n[1], n[2]); }
			else if (type == typeof(string)) v = value;
			else v = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
		}
	}
}
