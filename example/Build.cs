// Small helpers for the scene builders: objects, components, texts, images and buttons wired as a scene file wires them.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
	/// <summary>A new object under <paramref name="parent"/> (a root object when null).</summary>
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		if (!active) go.SetActive(false);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	/// <summary>A new object under <paramref name="parent"/> carrying a new component of type T.</summary>
	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	public static Image Img(string name, Transform parent, Sprite sprite = null)
	{
		Image i = Add<Image>(name, parent);
		i.sprite = sprite ?? Blank(name);
		return i;
	}

	/// <summary>A button whose click calls <paramref name="handler"/>, wired as the scene file wires it (a persistent
	/// listener: code's RemoveAllListeners leaves it). A handler taking an argument is wired as a lambda with that
	/// argument, as the editor stores a call with its fixed argument.</summary>
	public static Button Btn(string name, Transform parent, UnityAction handler = null, bool active = true)
	{
		Button b = Add<Button>(name, parent, active);
		if (handler != null) b.onClick.AddPersistentListener(handler);
		return b;
	}

	/// <summary>A toggle whose changes call <paramref name="handler"/> (a scene's call without arguments).</summary>
	public static Toggle Tgl(string name, Transform parent, UnityAction handler = null)
	{
		Toggle t = Add<Toggle>(name, parent);
		if (handler != null) t.onValueChanged.AddPersistentListener(handler);
		return t;
	}

	public static Slider Sld(string name, Transform parent, UnityAction handler = null)
	{
		Slider s = Add<Slider>(name, parent);
		if (handler != null) s.onValueChanged.AddPersistentListener(handler);
		return s;
	}

	/// <summary>An Animator whose triggers call the named methods on its object after a delay, as clip events do.</summary>
	public static Animator Anim(GameObject go, params (string trigger, float delay, string method)[] events)
	{
		Animator a = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
		foreach (var e in events) a.AddEvent(e.trigger, e.delay, e.method);
		return a;
	}

	public static Sprite Blank(string name = "sprite")
	{
		return new Sprite { name = name };
	}

	public static AudioClip Clip(string name, float length = 1f)
	{
		return new AudioClip { name = name, length = length };
	}

	/// <summary>n blank sprites named name0, name1 ….</summary>
	public static Sprite[] Sprites(string name, int n)
	{
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++) s[i] = Blank(name + i);
		return s;
	}

	public static AudioClip[] Clips(string name, int n)
	{
		AudioClip[] c = new AudioClip[n];
		for (int i = 0; i < n; i++) c[i] = Clip(name + i);
		return c;
	}

	/// <summary>The first live component of type T (active or not), e.g. a kept manager from an earlier scene.</summary>
	public static T Find<T>() where T : Component
	{
		foreach (GameObject go in EngineHost.AllGameObjects)
		{
			T c = go.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}
