/*
 * Holds, in static fields, the stats and upgrade price of the team the shop is currently showing.
 * UpdateShopData fills the fields from saved team data; ModifyShopData recomputes them and writes
 * the team data back.
 */
using UnityEngine;

public class ShopData : MonoBehaviour {
	static string teamNameRead = "";
	public static string teamName = "";
	public static bool isPurchased = false;
	public static Vector3 baseStats = Vector3.zero;
	public static Vector3 elementStats = Vector3.zero;
	public static Vector3 nextStepStats = Vector3.zero;
	public static Vector3 maxStats = Vector3.zero;
	static Vector3 maxStatsDelta = new Vector3 (5f, 5f, 5f);
	public static int upgradeHcPrice = 0;
	public static bool isDataLoaded = false;
	public static TeamData td;

	public static void UpdateShopData (int tgIndex, int tIndex) {
		teamName = TeamsManager.GetTeamByIndex (tgIndex, tIndex).teamName;
		td = FilesOperations.ReadTeamData (tgIndex, tIndex);
		if (td == null) {
			td = new TeamData ();
		}
		// The w component of the next step is floored into upgradeHcPrice, so 12.7 gives 12.
		upgradeHcPrice = Mathf.FloorToInt(TeamsManager.GetNextStat (td.currentStatsEvoIndex).w);
		baseStats = TeamsGroupsManager.GetTeamsGroupByIndex (tgIndex).teamBasicStats [tIndex];
		elementStats = baseStats + TeamsManager.GetAddedStats (td.currentStatsEvoIndex);
		// Adding as a Vector4 and storing into a Vector3 drops w: (62,71,57,0) plus (1,1,0,12)
		// gives (63,72,57,12), which is stored as (63,72,57).
		nextStepStats = (Vector4)elementStats + TeamsManager.GetNextStat (td.currentStatsEvoIndex);
		// Each stat's ceiling is its base plus 5, so a base of 60 caps at 65.
		maxStats = baseStats + maxStatsDelta;
	}

	public static void ModifyShopData (int tgIndex, int tIndex) {
		// Unlike UpdateShopData, this method has no null fallback, so saved data must already
		// exist for this team.
		td = FilesOperations.ReadTeamData (tgIndex, tIndex);

		upgradeHcPrice = Mathf.FloorToInt(TeamsManager.GetNextStat (td.currentStatsEvoIndex).w);
		baseStats = TeamsGroupsManager.GetTeamsGroupByIndex (tgIndex).teamBasicStats [tIndex];
		elementStats = baseStats + TeamsManager.GetAddedStats (td.currentStatsEvoIndex);
		nextStepStats = (Vector4)elementStats + TeamsManager.GetNextStat (td.currentStatsEvoIndex);
		maxStats = baseStats + maxStatsDelta;

		FilesOperations.SaveTeamData (td, tgIndex, tIndex);
	}
}
