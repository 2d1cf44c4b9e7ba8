/*
 * Inspector-driven test tool that acts on saved game files through FilesOperations. Ticking one of
 * the public bools makes the next Update run that action and then clear the bool. The actions
 * unlock formations or leagues, rewrite the saved season and next-match records, and read,
 * overwrite or erase the one team record chosen by teamGroupIndex and teamIndex. A team record is
 * read into td and formatted into tdData, so the result shows in the Inspector's text area.
 */
using UnityEngine;
using UnityEngine.UI;

public class FunctionalTesting : MonoBehaviour {

	[Header("Available")]
	public int formAvailable = 1;
	public int teamsGroupAvailable = 1;
	public bool unlockFormations;
	public bool unlockTeamsGroups;

	[Header("Season Data")]
	public bool readSeasonData;
	public bool modifySeasonData;

	[Space()]
	public bool setSeasonEnded;
	public bool setSeasonRewardClaimed;

	[Header("Season Read Data")]
	[SerializeField]
	private SavedSeasonData ssd;

	[Header("Team General Data")]
	public int teamGroupIndex;
	public int teamIndex;
	public bool showTeamData;
	public bool eraseTeamData;

	[Header("Team Attributes")]
	public bool modifyTeamData;

	public int matchsPlayed;
	public int lastUpgrade;
	public bool isPurchased;

	[TextArea(12,12)]
	public string tdData = string.Empty;

	public int setTeamPlayer = 1;
	public int evoIndex = -1;

	private TeamData td;

	// Update is called once per frame
	void Update () {
		// Each branch returns, so only the first set flag runs in a frame; any other set flag
		// waits for a later frame.
		if (unlockFormations) {
			FilesOperations.UnlockFormation (formAvailable);
			unlockFormations = false;
			return;
		}

		if (unlockTeamsGroups) {
			FilesOperations.UnlockLeague (teamsGroupAvailable);
			unlockTeamsGroups = false;
			return;
		}

		if (showTeamData) {
			ReadTeamData ();
			ShowData ();
			showTeamData = false;
			return;
		}

		if (eraseTeamData) {
			eraseTeamData = false;
			EraseTeamData ();
			return;
		}

		if (modifyTeamData) {
			modifyTeamData = false;
			Modify ();
			return;
		}

		if (readSeasonData) {
			ReadSeasonData ();
			readSeasonData = false;
			return;
		}

		if (modifySeasonData) {
			ReadSeasonData ();
			ModifyReadSeasonData ();
			modifySeasonData = false;
			return;
		}
	}

	private void ReadSeasonData() {
		ssd = FilesOperations.ReadSavedSeasonData ();
	}

	/// <summary>
	/// Sets the next-match game mode to 3 and rewrites the season: group 0, round 13, team 0 as
	/// winner, setTeamPlayer as the player, and a random index from 0 to 7 for each of three awards
	/// (int Random.Range excludes its max). It needs ssd already read, as Update does just before.
	/// </summary>
	private void ModifyReadSeasonData() {
		NextMatchData nmd = FilesOperations.ReadNextMatchData ();
		nmd.gameMode = 3;
		FilesOperations.SaveNextMatchData (nmd);

		ssd.seasonTeamGroup = 0;
		ssd.seasonTeamPlayer = setTeamPlayer;
		ssd.seasonRound	= 13;
		ssd.seasonTeamWinner = 0;
		ssd.seasonTeamWinAllMatches = Random.Range(0, 8);
		ssd.seasonTeamGoaler = Random.Range(0, 8);
		ssd.seasonTeamDefender = Random.Range(0, 8);
		ssd.seasonEnded = setSeasonEnded;
		ssd.seasonRewardClaimed = setSeasonRewardClaimed;
		FilesOperations.SaveSavedSeasonData (ssd);
	}

	/// <summary>
	/// Copies the Inspector values into the stored record and puts those fields back to their
	/// defaults (evoIndex to -1). It then saves and reads the record again, so ShowData shows what
	/// was written. It assumes a record exists for the chosen indices.
	/// </summary>
	private void Modify() {

		ReadTeamData ();

		td.matchsPlayed = matchsPlayed;
		matchsPlayed = 0;

		td.currentStatsEvoIndex = evoIndex;
		evoIndex = -1;

		td.lastUpgrade = lastUpgrade;
		lastUpgrade = 0;

		td.isPurchased = isPurchased;
		isPurchased = false;

		FilesOperations.SaveTeamData (td, teamGroupIndex, teamIndex);
		ReadTeamData ();

		ShowData ();
	}

	private void ShowData() {
		if (td == null) {
			Debug.Log("No hay datos del equipo seleccionado.");
			return;
		}

		// Current adds the group's base stats for teamIndex to TeamsManager's added stats for the
		// evolution index, the two values listed just above it.
		tdData =	"Matchs: " + td.matchsPlayed + "\n" +
					"W: " + td.matchsWon + "\n" +
					"D: " + td.matchsDraw + "\n" +
					"L: " + td.matchsLose + "\n" +
					"IsPurchased: " + td.isPurchased + "\n" + 
					"GF: " + td.gf + "\n" +
					"GA: " + td.ga + "\n" + 
					"Evo: " + td.currentStatsEvoIndex + "\n" +
					"LU: " + td.lastUpgrade + "\n" + 
					"Base: " + TeamsGroupsManager.GetTeamsGroupByIndex (teamGroupIndex).teamBasicStats [teamIndex] + "\n" +
					"Added: " + TeamsManager.GetAddedStats (td.currentStatsEvoIndex) + "\n" +
					"Current: " + (TeamsGroupsManager.GetTeamsGroupByIndex (teamGroupIndex).teamBasicStats [teamIndex] + TeamsManager.GetAddedStats (td.currentStatsEvoIndex));
	}

	private void ReadTeamData() {
		td = FilesOperations.ReadTeamData (teamGroupIndex, teamIndex);

		if (td == null) {
			return;
		}
	}

	/// <summary>
	/// Overwrites the stored record with a new TeamData, then reads it back and shows it.
	/// </summary>
	private void EraseTeamData() {
		td = new TeamData ();
		FilesOperations.SaveTeamData (td, teamGroupIndex, teamIndex);

		ReadTeamData ();

		ShowData ();
	}
}
