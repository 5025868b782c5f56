/*
 * Builds scenes in code in place of scene files: plain objects, components set up by a callback,
 * prefabs made outside the scene, an orthographic camera and UI controls. Every UI helper goes
 * through Rect, which places an object at a screen point with a pixel size. Controls get fixed
 * default sizes at screen point zero until moved.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>What a scene file holds, made in code: objects, prefabs, a camera and UI on screen-space canvases.</summary>
public static class Build
{
	public static GameObject Obj (string name, Transform parent = null, Vector3 position = default(Vector3), string tag = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		if (tag != null) go.tag = tag;
		return go;
	}

	public static T Add<T> (GameObject go, Action<T> init = null) where T : Component
	{
		T c = go.AddComponent<T>();
		// init runs once AddComponent returns, so after the component's Awake on an active object
		// but before its Start.
		if (init != null) init(c);
		return c;
	}

	/// <summary>A prefab: made outside the scene, copied into it by Instantiate.</summary>
	public static GameObject Prefab (string name, Action<GameObject> build)
	{
		return Engine.Prefab(() =>
		{
			var go = new GameObject(name);
			build(go);
			return go;
		});
	}

	public static Camera Camera (Vector3 position, Vector3 euler)
	{
		GameObject go = Obj("Main Camera", null, position, "MainCamera");
		go.transform.rotation = Quaternion.Euler(euler);
		// An orthographic size of 10 is half the view height, so the camera shows 20 world units
		// top to bottom.
		return Add<Camera>(go, c => { c.orthographic = true; c.orthographicSize = 10; });
	}

	/// <summary>A UI object; its position is its screen point, its size in pixels.</summary>
	public static RectTransform Rect (string name, Transform parent, Vector2 screenPosition, Vector2 size)
	{
		// Creating the object with a RectTransform makes the cast below hold.
		var go = new GameObject(name, typeof(RectTransform));
		var rt = (RectTransform)go.transform;
		if (parent != null) rt.SetParent(parent, false);
		rt.position = new Vector3(screenPosition.x, screenPosition.y, 0);
		rt.sizeDelta = size;
		return rt;
	}

	/// <summary>A screen-space overlay canvas over the whole screen.</summary>
	public static GameObject Canvas (string name, Transform parent = null)
	{
		// On a 1920x1080 screen the canvas centres at (960, 540) and is 1920 by 1080 pixels.
		RectTransform rt = Rect(name, parent, new Vector2(Screen.width / 2f, Screen.height / 2f), new Vector2(Screen.width, Screen.height));
		rt.gameObject.AddComponent<Canvas>();
		return rt.gameObject;
	}

	public static Text Text (string name, Transform parent, string text = "")
	{
		Text t = Rect(name, parent, Vector2.zero, new Vector2(200, 40)).gameObject.AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Button Button (string name, Transform parent, UnityAction onClick = null)
	{
		RectTransform rt = Rect(name, parent, Vector2.zero, new Vector2(160, 60));
		rt.gameObject.AddComponent<Image>();
		Button b = rt.gameObject.AddComponent<Button>();
		// Host finds controls by their GameObject name, so the name is what its click, toggle and
		// slide commands refer to.
		if (onClick != null) b.onClick.AddListener(onClick);
		return b;
	}

	public static Toggle Toggle (string name, Transform parent, UnityAction<bool> onValueChanged = null)
	{
		Toggle t = Rect(name, parent, Vector2.zero, new Vector2(60, 60)).gameObject.AddComponent<Toggle>();
		if (onValueChanged != null) t.onValueChanged.AddListener(onValueChanged);
		return t;
	}

	public static Slider Slider (string name, Transform parent, UnityAction<float> onValueChanged = null)
	{
		Slider s = Rect(name, parent, Vector2.zero, new Vector2(300, 40)).gameObject.AddComponent<Slider>();
		if (onValueChanged != null) s.onValueChanged.AddListener(onValueChanged);
		return s;
	}

	/// <summary>A TouchButtonField at a screen point, with its ButtonUp and ButtonDown images.</summary>
	public static TouchButtonField TouchField (string name, Transform parent, Vector2 screenPosition, Vector2 size)
	{
		RectTransform rt = Rect(name, parent, screenPosition, size);
		Rect("ButtonUp", rt, screenPosition, size).gameObject.AddComponent<Image>();
		Rect("ButtonDown", rt, screenPosition, size).gameObject.AddComponent<Image>();
		// Both images are made before the component is added, so they exist as children when it is
		// created.
		return rt.gameObject.AddComponent<TouchButtonField>();
	}
}
