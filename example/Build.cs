// Helpers for the scene builders: objects, components, and blank placeholders for art, sound and UI widget fields.
using System;
using System.Reflection;
using UnityEngine;

public static class B
{
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		if (!active) go.SetActive(false);
		return go;
	}

	/// <summary>Adds a component, lets the builder set its fields, then fills what is left with placeholders.</summary>
	public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
	{
		var c = go.AddComponent<T>();
		init?.Invoke(c);
		Fill(c);
		return c;
	}

	public static T Child<T>(GameObject parent, string name, Action<T> init = null, bool active = true) where T : Component
	{
		var go = Obj(name, parent, active);
		return Add(go, init);
	}

	/// <summary>Every null field that holds art, sound, a UI widget or a panel gets a blank placeholder child.</summary>
	public static void Fill(Component c)
	{
		for (var t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
				var ft = f.FieldType;
				if (!typeof(UnityEngine.Object).IsAssignableFrom(ft) || f.GetValue(c) as UnityEngine.Object) continue;
				if (ft == typeof(GameObject)) f.SetValue(c, Obj(f.Name, c.gameObject));
				else if (ft.Assembly == typeof(Engine).Assembly && typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract
					&& ft != typeof(Camera) && ft != typeof(Transform) && !typeof(Collider).IsAssignableFrom(ft) && ft != typeof(Rigidbody))
					f.SetValue(c, Obj(f.Name, c.gameObject).AddComponent(ft));
				else if (ft.Assembly == typeof(Engine).Assembly && !typeof(Component).IsAssignableFrom(ft) && ft != typeof(GameObject) && !ft.IsAbstract
					&& ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				{
					var asset = (UnityEngine.Object)Activator.CreateInstance(ft, true);
					asset.name = f.Name;
					f.SetValue(c, asset);
				}
			}
	}
}
