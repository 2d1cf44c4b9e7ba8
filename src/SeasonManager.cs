using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Season screen: starts a new season (a table row for each team of the league, round 0), shows the
/// table, and plays the player's fixture of the current round. Once the season has ended it goes to
/// the rewards.
/// </summary>
public class SeasonManager : MonoBehaviour {
	public SeasonTable seasonTable;
	public Button btnPlay;
	public Button btnMenu;

	private SavedSeasonData ssd;

	void Awake () {
		// Without Adman the scene goes back to the logo scene, as the other scenes do.
		if (Adman.instance == null) {
			SceneManager.LoadScene ("2.0_KrakenLogo-c#");
			enabled = false;
		}
	}

	void OnEnable () {
		btnPlay.onClick.AddListener (Play);
		btnMenu.onClick.AddListener (Menu);
	}

	void OnDisable () {
		btnPlay.onClick.RemoveListener (Play);
		btnMenu.onClick.RemoveListener (Menu);
	}

	void Start () {
		ssd = FilesOperations.ReadSavedSeasonData ();

		// Round -1: the season has no table yet. Rows follow the league's team order, the rows the
		// league rounds' fixtures name.
		if (ssd.seasonRound == -1 && !ssd.seasonEnded) {
			List<TeamTableData> ltd = new List<TeamTableData> ();
			foreach (Team t in TeamsGroupsManager.GetTeamsGroupByIndex (ssd.seasonTeamGroup).teams) {
				ltd.Add (new TeamTableData () { teamIndex = t.teamIndex });
			}
			FilesOperations.SaveTeamTableData (ltd);
			ssd.seasonRound = 0;
			FilesOperations.SaveSavedSeasonData (ssd);
		}

		// ShowData also works out the awards of an ended season.
		seasonTable.ShowData ();

		if (ssd.seasonEnded) {
			Invoke ("GoToRewards", 3f);
		}
	}

	public void Play () {
		if (ssd.seasonEnded) {
			GoToRewards ();
			return;
		}

		NextMatchData nmd = FilesOperations.ReadNextMatchData ();
		List<TeamTableData> ltd = FilesOperations.ReadTeamTableData ();
		List<Vector2> matches = FilesOperations.ReadListMatches (ssd.seasonRound);
		int rival = -1;

		// x is the home row and y the away row of the table.
		foreach (Vector2 m in matches) {
			if (ltd [Mathf.FloorToInt (m.x)].teamIndex == ssd.seasonTeamPlayer) {
				rival = ltd [Mathf.FloorToInt (m.y)].teamIndex;
				nmd.isHome = 1;
			} else if (ltd [Mathf.FloorToInt (m.y)].teamIndex == ssd.seasonTeamPlayer) {
				rival = ltd [Mathf.FloorToInt (m.x)].teamIndex;
				nmd.isHome = -1;
			}
		}

		nmd.gameMode = 3;
		nmd.p1TeamGroup = ssd.seasonTeamGroup;
		nmd.p2TeamGroup = ssd.seasonTeamGroup;
		nmd.p1Team = ssd.seasonTeamPlayer;
		nmd.p2Team = rival;
		nmd.p1TeamName = TeamsManager.GetTeamByIndex (nmd.p1TeamGroup, nmd.p1Team).teamName;
		nmd.p2TeamName = TeamsManager.GetTeamByIndex (nmd.p2TeamGroup, nmd.p2Team).teamName;

		Vector3 stats = TeamsManager.GetCurrentStats (nmd.p1TeamGroup, nmd.p1Team);
		nmd.p1TeamPower = stats.x;
		nmd.p1TeamTime = stats.y;
		nmd.p1TeamAccuracy = stats.z;
		stats = TeamsManager.GetCurrentStats (nmd.p2TeamGroup, nmd.p2Team);
		nmd.p2TeamPower = stats.x;
		nmd.p2TeamTime = stats.y;
		nmd.p2TeamAccuracy = stats.z;

		FilesOperations.SaveNextMatchData (nmd);

		EventManager.CallShowLoading ();
		SceneManager.LoadScene ("2.0_Game-c#");
	}

	void GoToRewards () {
		EventManager.CallShowLoading ();
		SceneManager.LoadScene ("2.0_Rewards-c#");
	}

	void Menu () {
		EventManager.CallShowLoading ();
		SceneManager.LoadScene ("2.0_Menu-c#");
	}
}
