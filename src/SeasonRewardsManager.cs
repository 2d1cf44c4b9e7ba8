/*
 * Builds the end-of-season reward screen each time it is enabled. It reads the saved season, the
 * group's season records and the stored table, adds this season to the records and saves them,
 * then sets the champion icon, message and trophy toggles. The prize label shows the group's
 * league reward: the x value with scIcon when it is above zero, otherwise the y value with hcIcon.
 * For example, rewards of (0, 50) show 50 with hcIcon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SeasonRewardsManager : MonoBehaviour {

	public Image winnerTeamIcon;
	
	public Text rewardsMessage;
	public Text priceAmountLabel;
	public Image hcScIcon;

	public Sprite hcIcon, scIcon;

	[Header("Trophies")]
	public Toggle tglSeasonWinner;
	public Toggle tglWinAllMatches;
	public Toggle tglGoaler;
	public Toggle tglDefender;

	[SerializeField]
	private SavedSeasonData ssd;

	[SerializeField]
	private SeasonRecords sr;

	[SerializeField]
	private List<TeamTableData> ltd;

	private int posIndex;

	private int prizeSc, prizeHc;

	// Use this for initialization
	void OnEnable () {
		// ProcessRecords and ProcessTrophies both rely on ssd, sr and ltd being loaded first.
		ssd = FilesOperations.ReadSavedSeasonData ();
		sr = FilesOperations.ReadSeasonRecords (ssd.seasonTeamGroup);
		ltd = new List<TeamTableData> ();
		ltd = FilesOperations.ReadTeamTableData ();
		ProcessRecords ();
		ProcessTrophies ();
		prizeSc = Mathf.FloorToInt (TeamsGroupsManager.GetTeamsGroupByIndex (ssd.seasonTeamGroup).teamsLeagueRewards.x);
		prizeHc = Mathf.FloorToInt (TeamsGroupsManager.GetTeamsGroupByIndex (ssd.seasonTeamGroup).teamsLeagueRewards.y);
		priceAmountLabel.text = prizeSc > 0 ? prizeSc.ToString ("N0") : prizeHc.ToString ("N0");
		hcScIcon.sprite = prizeSc > 0 ? scIcon : hcIcon;

		// The prize is still shown, but greyed out, when the player's team did not win.
		if (ssd.seasonTeamWinner != ssd.seasonTeamPlayer) {
			priceAmountLabel.color = Color.grey;
		}
	}

	/// <summary>
	/// Runs on every enable, adding one season and the player's row totals each time it runs.
	/// </summary>
	private void ProcessRecords() {
		sr.seasonTimes++;
		// The four ball flags are overwritten, not added up, so they describe only the latest
		// season.
		sr.seasonTimesWon = ssd.seasonTeamWinner == ssd.seasonTeamPlayer ? sr.seasonTimesWon + 1 : sr.seasonTimesWon;
		sr.seasonWinnerBall = ssd.seasonTeamPlayer == ssd.seasonTeamWinner;
		sr.seasonAllMatchBall = ssd.seasonTeamPlayer == ssd.seasonTeamWinAllMatches;
		sr.seasonGoalerBall = ssd.seasonTeamPlayer == ssd.seasonTeamGoaler;
		sr.seasonDefenderBall = ssd.seasonTeamPlayer == ssd.seasonTeamDefender;

		foreach (TeamTableData ttd in ltd) {
			//Buscamos el equipo seleccionado.
			if (ttd.teamIndex == ssd.seasonTeamPlayer) {
				sr.winMatches += ttd.win;
				sr.drawMatches += ttd.draw;
				sr.loseMatches += ttd.lose;
				sr.seasonGoalsFavour += ttd.goalsFor;
				sr.seasonGoalsAgainst += ttd.goalsAg;
				sr.seasonGoalsDif += ttd.goalsDif;
			}
		}

		FilesOperations.SaveSeasonRecords (ssd.seasonTeamGroup, sr);
	}

	private void ProcessTrophies() {
		//Cargamos imagen del campeón.
		winnerTeamIcon.sprite = TeamsManager.GetTeamIcon (ssd.seasonTeamGroup, ssd.seasonTeamWinner);

		//Mensaje de la temporada
		if (ssd.seasonTeamWinner == ssd.seasonTeamPlayer) {
			rewardsMessage.text = SentencesReader.instance.Translation (172);
		} else {
			//Cargamos el índice de la posición del equipo seleccionado.
			for (int i = 0; i < ltd.Count; i++) {
				// ltd is in stored order and is not sorted here, so the position is the row's
				// index in that order. If the player's row is missing, posIndex keeps its earlier
				// value.
				if (ltd [i].teamIndex == ssd.seasonTeamPlayer) {
					posIndex = i;
					break;
				}
			}

			// Message 173's #VAR# is replaced with the 1-based position, so index 2 shows as 3.
			rewardsMessage.text = SentencesReader.instance.Translation (173).Replace ("#VAR#", (posIndex + 1).ToString ());
		}

		tglSeasonWinner.isOn = ssd.seasonTeamPlayer == ssd.seasonTeamWinner;
		tglWinAllMatches.isOn = ssd.seasonTeamPlayer == ssd.seasonTeamWinAllMatches;
		tglGoaler.isOn = ssd.seasonTeamPlayer == ssd.seasonTeamGoaler;
		tglDefender.isOn = ssd.seasonTeamPlayer == ssd.seasonTeamDefender;
	}
}
