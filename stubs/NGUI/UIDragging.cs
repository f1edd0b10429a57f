// Stand-in for NGUI 2: dragging (UIDraggablePanel, UIDragPanelContents, SpinWithMouse) and UICenterOnChild with this game's additions.
// Nothing is dragged here; centering works from the children's positions and the Next/Previous selection.
using System.Collections.Generic;
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}

// Plain: no drag reaches it.
public class SpinWithMouse : MonoBehaviour
{
	public Transform target;
	public float speed = 1f;
}

// Centers one of its own transform's active children in the draggable panel above it.
public class UICenterOnChild : MonoBehaviour
{
	public enum SelectEnum { Next, Previous }

	GameObject mCenteredObject;
	public GameObject centeredObject { get { return mCenteredObject; } }

	void OnEnable() { Recenter(); }

	List<Transform> Items()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}

	int CenteredIndex(List<Transform> items)
	{
		if (mCenteredObject == null) return -1;
		return items.IndexOf(mCenteredObject.transform);
	}

	UIPanel Panel()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			UIDraggablePanel d = t.GetComponent<UIDraggablePanel>();
			if (d != null) return d.panel;
		}
		return null;
	}

	// Position of t in the panel's own space (rotations are not used by the UI here).
	static bool PositionIn(Transform t, Transform space, out Vector3 p)
	{
		p = t.localPosition;
		for (Transform cur = t.parent; cur != space; cur = cur.parent)
		{
			if (cur == null) return false;
			Vector3 s = cur.localScale;
			p = new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + cur.localPosition;
		}
		return true;
	}

	// NGUI: the child closest to the panel's view center (clipRange x, y). Without a panel: the current one, else the first.
	public void Recenter()
	{
		List<Transform> items = Items();
		UIPanel panel = Panel();
		Transform best = null;
		if (panel != null)
		{
			float min = float.MaxValue;
			foreach (Transform t in items)
			{
				Vector3 p;
				if (!PositionIn(t, panel.transform, out p)) continue;
				float dx = p.x - panel.clipRange.x, dy = p.y - panel.clipRange.y;
				if (dx * dx + dy * dy < min) { min = dx * dx + dy * dy; best = t; }
			}
		}
		else if (items.Count > 0) best = CenteredIndex(items) >= 0 ? mCenteredObject.transform : items[0];
		CenterOn(best);
	}

	// This game's addition: center the next or previous active child.
	public void RecenterSelect(SelectEnum select)
	{
		List<Transform> items = Items();
		int i = CenteredIndex(items);
		if (i < 0) { Recenter(); return; }
		i += select == SelectEnum.Next ? 1 : -1;
		if (i >= 0 && i < items.Count) CenterOn(items[i]);
	}

	public bool isFirstObject() { return CenteredIndex(Items()) <= 0; }

	public bool isFinalObjecct()
	{
		List<Transform> items = Items();
		int i = CenteredIndex(items);
		return i < 0 || i == items.Count - 1;
	}

	// Moves the panel at once (NGUI springs it) so that the child sits at the view center; the clip region stays in place.
	void CenterOn(Transform t)
	{
		mCenteredObject = t != null ? t.gameObject : null;
		UIPanel panel = Panel();
		Vector3 p;
		if (t == null || panel == null || !PositionIn(t, panel.transform, out p)) return;
		Vector4 clip = panel.clipRange;
		Vector3 offset = new Vector3(p.x - clip.x, p.y - clip.y, 0f);
		panel.transform.localPosition = panel.transform.localPosition - offset;
		clip.x += offset.x;
		clip.y += offset.y;
		panel.clipRange = clip;
	}
}
