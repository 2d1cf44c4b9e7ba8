/*
 * Loads every Stadium asset from 40_Stadiums on first access and caches the list; assignments are
 * ignored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class StadiumManager
{
	static List<Stadium> stadiumsRead;
	public static List<Stadium> stadiums
	{
		get {
			if (stadiumsRead == null) {
				stadiumsRead = Resources.LoadAll<Stadium>("40_Stadiums").ToList();
			}
			return stadiumsRead;
		}
		set{ }
	}
}
