// The conversation scene's background music by index: Add(index) loads the clip into BGMIndexer[index].
using System.Collections.Generic;
using UnityEngine;

public class TableLoadingBGM
{
	public Dictionary<int, AudioClip> BGMIndexer = new Dictionary<int, AudioClip>();

	// index: an AudioPathOperation.BGMList value; the clip is SFX/BGM/<name>, as AudioPathOperation loads it.
	public void Add(int index)
	{
		BGMIndexer[index] = Resources.Load("SFX/BGM/" + (AudioPathOperation.BGMList)index, typeof(AudioClip)) as AudioClip;
	}
}
