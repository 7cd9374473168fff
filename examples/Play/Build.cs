// Small helpers for building a scene in code, as the editor would: objects, components with their
// inspector values, and blank placeholders for art (meshes of given vertices, materials, clips).
using System;
using UnityEngine;

namespace Play
{
	public static class Build
	{
		public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
		{
			var g = new GameObject(name);
			if (parent != null) g.transform.parent = parent;
			g.transform.localPosition = new Vector3(x, y, z);
			return g;
		}

		public static T Add<T>(this GameObject g, Action<T> set = null) where T : Component
		{
			var c = g.AddComponent<T>();
			if (set != null) set(c);
			return c;
		}

		// a box that can be hit, drawn with a blank material
		public static GameObject Box(string name, Transform parent, float x, float y, float z, float sx = 1, float sy = 1, float sz = 1)
		{
			var g = Obj(name, parent, x, y, z);
			g.transform.localScale = new Vector3(sx, sy, sz);
			g.Add<BoxCollider>();
			g.Add<MeshRenderer>(r => r.sharedMaterial = Mat(name));
			return g;
		}

		public static Mesh Mesh(params Vector3[] vertices) { return new Mesh { vertices = vertices }; }
		public static Material Mat(string name) { return new Material { name = name }; }
		public static AudioClip Clip(string name, float seconds) { return AudioClip.Of(name, seconds); }

		public static AudioSource Sound(this GameObject g, string clip, float seconds, bool playOnAwake = false)
		{
			return g.Add<AudioSource>(a => { a.clip = Clip(clip, seconds); a.playOnAwake = playOnAwake; });
		}

		public static Camera Cam(string name, Transform parent, float x, float y, float z, float pitch, string tag = "Untagged")
		{
			var g = Obj(name, parent, x, y, z);
			g.tag = tag;
			g.transform.localRotation = Quaternion.Euler(pitch, 0, 0);
			return g.Add<Camera>();
		}
	}
}
