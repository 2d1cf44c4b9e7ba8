/*
 * Loads Team assets from TG_ folders and computes team stats. Current stats are the base values
 * from TeamsGroupsManager plus the x, y and z parts of the TeamsStatsProgress entries up to the
 * team's saved evo index. The other stat methods read the same progress asset to give added, next
 * or total increments.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TeamsManager
{
	public static Team GetTeamByIndex (int teamsGroupsIndex, int teamIndex)
	{
		// The path is TG_{group}/Team_{index}; for example, group 0 and team 5 give TG_0/Team_5.
		Team par = (Team)Resources.Load ("TG_" + teamsGroupsIndex.ToString () + "/Team_" + teamIndex.ToString ());
		return par;
	}

	public static List<Team> GetTeamsInFolder (int tgIndex)
	{
		List<Team> par = Resources.LoadAll<Team> ("TG_" + tgIndex.ToString ()).ToList ();
		return par;
	}

	public static Sprite GetTeamIcon (int tgIndex, int ti)
	{
		Team t = (Team)Resources.Load ("TG_" + tgIndex.ToString () + "/Team_" + ti.ToString ());
		Sprite par = t.teamImageAndroid;
		return par;
	}

	public static Texture2D GetTeamTexture (int tgIndex, int ti)
	{
		Team t = (Team)Resources.Load ("TG_" + tgIndex.ToString () + "/Team_" + ti.ToString ());
		Texture2D par = t.teamEquipationAndroid;
		return par;
	}

	/// <summary>
	/// Gets the current stats (Team base stats + added stats).
	/// </summary>
	/// <returns>Vector3 with current team stats</returns>
	/// <param name="tgIndex">Team Group Index</param>
	/// <param name="tIndex">Team Index</param>
	public static Vector3 GetCurrentStats (int tgIndex, int tIndex)
	{
		Vector3 par = Vector3.zero;

		// Get the added stats progress
		TeamsStatsProgress statsCollection = (TeamsStatsProgress)Resources.Load ("20_TeamsStatsProgress/TeamsStatsProgress");

		// Get the lastStatAdded for this team
		TeamData td = FilesOperations.ReadTeamData (tgIndex, tIndex);

		// Get this team base stats
		par = TeamsGroupsManager.GetTeamsGroupByIndex (tgIndex).teamBasicStats [tIndex];

		// Calculate with the added stats
		if (td != null) {
			// Adds entries 0 through currentStatsEvoIndex. An index of 1 adds entries 0 and 1,
			// while -1 adds nothing and leaves the base stats. A missing save (td null) also
			// leaves the base stats.
			for (int i = 0; i < statsCollection.statsEvo.Length; i++) {
				if (i <= td.currentStatsEvoIndex) {
					par += new Vector3 (statsCollection.statsEvo [i].x, statsCollection.statsEvo [i].y, statsCollection.statsEvo [i].z);
				} else {
					break;
				}
			}
		}

		return par;
	}

	public static Vector3 GetAddedStats (int lastStatAdded)
	{
		Vector3 par = Vector3.zero;
		TeamsStatsProgress sp = (TeamsStatsProgress)Resources.Load ("20_TeamsStatsProgress/TeamsStatsProgress");
		// Returns zero early; for -1 the loop would add nothing anyway.
		if (lastStatAdded == -1) return Vector3.zero;
		for (int i = 0; i < sp.statsEvo.Length; i++) {
			if (i <= lastStatAdded) {
				par += new Vector3 (sp.statsEvo [i].x, sp.statsEvo [i].y, sp.statsEvo [i].z);
			} else {
				break;
			}
		}
		return par;
	}

	public static Vector4 GetNextStat (int statIndex)
	{
		Vector4 par = Vector4.zero;

		TeamsStatsProgress sp = (TeamsStatsProgress)Resources.Load ("20_TeamsStatsProgress/TeamsStatsProgress");
		// Steps one entry forward but stays on the last entry. With four entries, 1 gives 2 and 3
		// stays 3.
		statIndex = (statIndex >= sp.statsEvo.Length - 1) ? statIndex : statIndex + 1; 

		par = sp.statsEvo [statIndex];
		return par;
	}

	public static Vector4 GetMaxStats ()
	{
		Vector4 par = Vector4.zero;

		TeamsStatsProgress sp = (TeamsStatsProgress)Resources.Load ("20_TeamsStatsProgress/TeamsStatsProgress");
		// Sums every entry with w included, unlike the x, y and z sums above.
		for (int i = 0; i < sp.statsEvo.Length; i++) {
			par += sp.statsEvo [i];
		}

		return par;
	}
}
