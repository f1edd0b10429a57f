// Stand-in for NGUI 2: button scripts (UIButtonMessage, UIEventListener, UIButton, UIButtonScale, UIButtonSound) and NGUITools.
// They react to the OnPress(bool) / OnClick messages that the host sends, as UICamera would.
using System;
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;
	public static AudioClip lastPlayedClip;	// last clip actually played (nothing is heard here)
	public static float lastPlayedVolume;

	// UICamera raycasts only enabled colliders; a disabled UIButton has its collider off.
	internal static bool CanReceive(GameObject go)
	{
		UIButton b = go.GetComponent<UIButton>();
		if (b != null && !b.isEnabled) return false;
		Collider c = go.GetComponent<Collider>();
		return c == null || c.enabled;
	}

	// Returns null: there is no AudioSource to hand back.
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		volume *= soundVolume;
		if (clip != null && volume > 0.01f) { lastPlayedClip = clip; lastPlayedVolume = volume; }
		return null;
	}

	public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;	// null: this object
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }

	void Send()
	{
		if (string.IsNullOrEmpty(functionName) || !NGUITools.CanReceive(gameObject)) return;
		if (target == null) target = gameObject;
		if (includeChildren) SendAll(target.transform);
		else target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}

	void SendAll(Transform t)
	{
		t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		for (int i = 0; i < t.childCount; i++) SendAll(t.GetChild(i));
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public object parameter;
	public VoidDelegate onClick, onDoubleClick;
	public BoolDelegate onPress;

	void OnClick() { if (onClick != null && NGUITools.CanReceive(gameObject)) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null && NGUITools.CanReceive(gameObject)) onDoubleClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null && NGUITools.CanReceive(gameObject)) onPress(gameObject, isPressed); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class UIButton : MonoBehaviour
{
	bool mEnabled = true;

	// As NGUI, also switches the collider that makes the button clickable.
	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
		}
	}
}

// Plain: the press scaling of the target is not shown.
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
}

public class UIButtonSound : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease }

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	public float volume = 1f;
	public float pitch = 1f;

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Play();
	}

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Play(); }
	void Play() { if (NGUITools.CanReceive(gameObject)) NGUITools.PlaySound(audioClip, volume, pitch); }
}
