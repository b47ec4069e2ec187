using System;
using UnityEngine;

[Serializable]
public class ExCharaList
 {
	public string names { get; set; }
	public string desc { get; set; }

	public ExCharaList(string n, string d)
	{
		this.names = n;
		this.desc = d;
	}
}
