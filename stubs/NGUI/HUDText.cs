// Stand-in for the HUDText add-on of NGUI (Tasharen): HUDText records what it shows; UIFollowTarget keeps its settings.
using System;
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public class Entry
	{
		public string text;
		public Color color;
		public float stay;	// seconds it stays before fading
		public float time;	// Time.realtimeSinceStartup when added
		public float val;	// the number shown, 0 for text
	}

	public AnimationCurve offsetCurve;
	public AnimationCurve alphaCurve;
	public AnimationCurve scaleCurve;

	[NonSerialized] public List<Entry> entries = new List<Entry>();	// everything shown, oldest first

	// As HUDText: an int or float shows rounded, positive ones with "+"; 0 is not shown; a number within 1 s
	// of an entry of the same sign adds to it.
	public void Add(object obj, Color c, float stayDuration)
	{
		if (!enabled) return;
		if (entries == null) entries = new List<Entry>();
		float now = Time.realtimeSinceStartup;
		bool numeric = obj is float || obj is int;
		float val = obj is float ? (float)obj : obj is int ? (int)obj : 0f;
		if (numeric)
		{
			if (val == 0f) return;
			for (int i = entries.Count - 1; i >= 0; i--)
			{
				Entry e = entries[i];
				if (e.time + 1f < now || e.val == 0f || (e.val < 0f) != (val < 0f)) continue;
				e.val += val;
				e.text = Format(e.val);
				return;
			}
		}
		entries.Add(new Entry { text = numeric ? Format(val) : obj.ToString(), val = val, color = c, stay = stayDuration, time = now });
	}

	static string Format(float v)
	{
		int r = (int)Math.Round(v, MidpointRounding.ToEven);
		return v < 0f ? r.ToString() : "+" + r;
	}
}

// Plain: no camera projection is done, the object stays where it is.
public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;
	public bool disableIfInvisible = true;
}
