// The conversation scene's sound effects by index: Add(index) loads the clip into SEIndexer[index].
using System;
using System.Collections.Generic;
using UnityEngine;

public class TableLoadingSE
{
	public Dictionary<int, AudioClip> SEIndexer = new Dictionary<int, AudioClip>();

	public void Add(int index) { throw new NotImplementedException(); }
}
