/*
 * Fills a league table UI from the stored team rows. The rows are sorted by points, then goal
 * difference, and each row's icon and figures are drawn, with the player's team in yellow. If the
 * saved season is marked ended, it then finds the winner and award teams in the sorted rows and
 * saves them as a new season record.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SeasonTable : MonoBehaviour {

	[SerializeField]
	private List<TeamTableData> lttd = new List<TeamTableData>();

	public List<GameObject> teamsIcon;
	public List<Text> gfValue, gaValue, gdValue, winValue, drawValue, loseValue, pointsValue;

	private SavedSeasonData ssd;

	private int seasonRound;

	// Use this for initialization
	public void ShowData () {
		// Every UI list must have at least as many entries as there are rows.
		ssd = FilesOperations.ReadSavedSeasonData ();
		seasonRound = ssd.seasonRound;

		lttd = FilesOperations.ReadTeamTableData ();

		OrderByPoints ();

		for (int i = 0; i < lttd.Count; i++) {
			teamsIcon [i].GetComponent<Image> ().sprite = TeamsManager.GetTeamIcon (ssd.seasonTeamGroup , lttd [i].teamIndex);

			if (lttd [i].teamIndex == ssd.seasonTeamPlayer) {
				// Colors are only set to yellow here, never set back, so a row keeps yellow from
				// an earlier call.
				gfValue [i].color = Color.yellow;
				gaValue [i].color = Color.yellow;
				gdValue [i].color = Color.yellow;
				winValue [i].color = Color.yellow;
				drawValue [i].color = Color.yellow;
				loseValue [i].color = Color.yellow;
				pointsValue [i].color = Color.yellow;
			}

			gfValue [i].text = lttd [i].goalsFor.ToString();
			gaValue [i].text = lttd [i].goalsAg.ToString();
			gdValue [i].text = lttd [i].goalsDif.ToString();
			winValue [i].text = lttd [i].win.ToString();
			drawValue [i].text = lttd [i].draw.ToString();
			loseValue [i].text = lttd [i].lose.ToString();
			pointsValue [i].text = lttd [i].points.ToString();
		}

		CheckIfEnded ();
	}

	private void CheckIfEnded() {
		if (ssd.seasonEnded) {
			SeasonData ();
		}
	}

	/// <summary>
	/// Scans the sorted rows once. Because the comparisons are strict, a tie goes to the earlier,
	/// higher-ranked row. The player's row is found by the next match's p1Team, not by ssd.
	/// </summary>
	private void SeasonData() {
		SavedSeasonData _ssd;

		int maxGF = 0;
		int maxGF_tmp = 0;
		// Starts at 100, so a team needs fewer than 100 goals against to be picked as defender.
		int minGA = 100;
		int minGA_tmp = 0;
		int maxPoints = 0;
		int maxPoints_tmp = 0;

		// Fields not set below, such as seasonRound, are not carried over from ssd.
		_ssd = new SavedSeasonData ();

		NextMatchData nmd = FilesOperations.ReadNextMatchData ();

		for (int i = 0; i < lttd.Count; i++) {
			if (lttd [i].teamIndex == nmd.p1Team) {
				_ssd.seasonTeamPlayer = lttd [i].teamIndex;
				_ssd.win = lttd [i].win;
				_ssd.draw = lttd [i].draw;
				_ssd.lose = lttd [i].lose;
			}

			maxGF_tmp = lttd [i].goalsFor;

			if (maxGF_tmp > maxGF) {
				_ssd.seasonTeamGoaler = lttd [i].teamIndex;
				maxGF = maxGF_tmp;
			}

			minGA_tmp = lttd [i].goalsAg;

			if (minGA_tmp < minGA) {
				_ssd.seasonTeamDefender = lttd [i].teamIndex;
				minGA = minGA_tmp;
			}

			// A team that won all 14 rounds keeps the award through the rows after it.
			_ssd.seasonTeamWinAllMatches = _ssd.seasonTeamWinAllMatches != nmd.p1Team && 
							lttd [i].win == 14 ? lttd [i].teamIndex : _ssd.seasonTeamWinAllMatches;

			maxPoints_tmp = lttd [i].points;
			// If every team has zero points, no winner is assigned.
			if (maxPoints_tmp > maxPoints) {
				_ssd.seasonTeamWinner = lttd [i].teamIndex;
				maxPoints = maxPoints_tmp;
			}
		}

		_ssd.seasonEnded = true;
		_ssd.seasonTeamGroup = nmd.p1TeamGroup;
		FilesOperations.SaveSavedSeasonData (_ssd);

	}

	/// <summary>
	/// Reads the rows from file again, replacing the list that ShowData loaded. Comparing p2 with
	/// p1 sorts in descending order: two teams on 20 points with goal differences 5 and 8 end up
	/// with the +8 team first.
	/// </summary>
	private void OrderByPoints ()
	{
		lttd = FilesOperations.ReadTeamTableData ();

		if (lttd.Count == 0) {
			return;
		}

		lttd.Sort (delegate (TeamTableData p1, TeamTableData p2) 
			{
				int s = p2.points.CompareTo (p1.points);
				s = s != 0 ? s : p2.goalsDif.CompareTo (p1.goalsDif);
				return s;
		});
	}
}
