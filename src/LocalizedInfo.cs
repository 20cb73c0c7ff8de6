/*
 * Pairs an integer ID with a Desc string in one serializable record.
 */
using System;

[Serializable]
public class LocalizedInfo
{
	public int ID;
	public string Desc;
}
