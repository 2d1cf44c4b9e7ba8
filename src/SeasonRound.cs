/*
 * Serializable round stored as four integer lists, two of teams and two of scores, all empty on
 * construction.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SeasonRound {

	public List<int> team1 = new List<int> ();
	public List<int> team2 = new List<int> ();

	public List<int> team1Score = new List<int> ();
	public List<int> team2Score = new List<int> ();

}
