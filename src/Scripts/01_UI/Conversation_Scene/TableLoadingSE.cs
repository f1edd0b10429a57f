// The conversation scene's sound effects by index: Add(index) loads the clip into SEIndexer[index].
using System.Collections.Generic;
using UnityEngine;

public class TableLoadingSE
{
	public Dictionary<int, AudioClip> SEIndexer = new Dictionary<int, AudioClip>();

	// The clip is SFX/SE/<index>.
	public void Add(int index)
	{
		SEIndexer[index] = Resources.Load("SFX/SE/" + index, typeof(AudioClip)) as AudioClip;
	}
}
