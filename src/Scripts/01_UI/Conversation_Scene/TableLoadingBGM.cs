// The conversation scene's background music by index: Add(index) loads the clip into BGMIndexer[index].
using System;
using System.Collections.Generic;
using UnityEngine;

public class TableLoadingBGM
{
	public Dictionary<int, AudioClip> BGMIndexer = new Dictionary<int, AudioClip>();

	public void Add(int index) { throw new NotImplementedException(); }
}
