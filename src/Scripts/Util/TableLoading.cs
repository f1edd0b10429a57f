// A data table from Resources: one row a line, cells separated by tabs, no header; entries = every cell, row after row.
using System.Collections.Generic;
using UnityEngine;

public class TableLoading
{
	public string[] entries;
	public bool FileExistFlag;

	public TableLoading(string path)
	{
		TextAsset asset = Resources.Load(path) as TextAsset;
		FileExistFlag = asset != null;
		if (!FileExistFlag) {
			return;
		}

		List<string> lines = new List<string>(asset.text.TrimStart('\uFEFF').Split('\n'));
		for (int i = 0; i < lines.Count; i++) {
			lines[i] = lines[i].TrimEnd('\r');
		}
		while (lines.Count > 0 && lines[lines.Count - 1].Length == 0) {
			lines.RemoveAt(lines.Count - 1);
		}

		List<string> cells = new List<string>();
		foreach (string line in lines) {
			cells.AddRange(line.Split('\t'));
		}
		entries = cells.ToArray();
	}
}
