/*
 * Asset holding a list of two-component round entries, created from the CustomScriptables menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LeagueRounds", menuName = "CustomScriptables/LeagueRounds", order=5)]
public class LeagueRounds : ScriptableObject {
	public List<Vector2> leagueRoundsMatches = new List<Vector2>();
}
