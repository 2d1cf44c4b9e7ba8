using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved data. Each record lives in its own file through SerializationManager
/// ("ScslPlayerData", "SNextMatchData", "STeamData_&lt;group&gt;_&lt;team&gt;"...); the small flags
/// and indexes live in PlayerPrefs. A record never saved reads as a new one (a team as null).
/// </summary>
public static class FilesOperations
{
    /// <summary>
    /// Matches played in each round of a season: every team of an eight-team league plays once.
    /// </summary>
    const int matchesByRound = 4;

    #region Records
    public static SavedPlayerData ReadSavedPlayerData()
    {
        SavedPlayerData spd = (SavedPlayerData)SerializationManager.ReadFileObject("ScslPlayerData", null);
        return spd != null ? spd : new SavedPlayerData();
    }

    public static void SavePlayerData(SavedPlayerData spd)
    {
        SerializationManager.SaveFile("ScslPlayerData", spd);
    }

    public static NextMatchData ReadNextMatchData()
    {
        NextMatchData nmd = (NextMatchData)SerializationManager.ReadFileObject("SNextMatchData", null);
        return nmd != null ? nmd : new NextMatchData();
    }

    public static void SaveNextMatchData(NextMatchData nmd)
    {
        SerializationManager.SaveFile("SNextMatchData", nmd);
    }

    public static TournamentData ReadTournamentData()
    {
        TournamentData td = (TournamentData)SerializationManager.ReadFileObject("STournamentData", null);
        return td != null ? td : new TournamentData();
    }

    public static void SaveTournamentData(TournamentData td)
    {
        SerializationManager.SaveFile("STournamentData", td);
    }

    /// <summary>
    /// With no season saved yet, the record reads as ended and claimed: no season is under way, so
    /// the menu's Season button opens the season selector instead of resuming one.
    /// </summary>
    public static SavedSeasonData ReadSavedSeasonData()
    {
        SavedSeasonData ssd = (SavedSeasonData)SerializationManager.ReadFileObject("SSavedSeasonData", null);
        if (ssd == null)
        {
            ssd = new SavedSeasonData();
            ssd.seasonEnded = true;
            ssd.seasonRewardClaimed = true;
        }
        return ssd;
    }

    public static void SaveSavedSeasonData(SavedSeasonData ssd)
    {
        SerializationManager.SaveFile("SSavedSeasonData", ssd);
    }

    public static CoachData ReadSavedCoachData()
    {
        CoachData cd = (CoachData)SerializationManager.ReadFileObject("SCoachData", null);
        return cd != null ? cd : new CoachData();
    }

    public static void SaveCoachData(CoachData cd)
    {
        SerializationManager.SaveFile("SCoachData", cd);
    }

    /// <summary>
    /// The records of the seasons played in league (teams group) tg.
    /// </summary>
    public static SeasonRecords ReadSeasonRecords(int tg)
    {
        SeasonRecords sr = (SeasonRecords)SerializationManager.ReadFileObject("SSeasonRecords_" + tg, null);
        return sr != null ? sr : new SeasonRecords();
    }

    public static void SaveSeasonRecords(int tg, SeasonRecords sr)
    {
        SerializationManager.SaveFile("SSeasonRecords_" + tg, sr);
    }

    /// <summary>
    /// The season table, one row a team; empty before a season starts.
    /// </summary>
    public static List<TeamTableData> ReadTeamTableData()
    {
        List<TeamTableData> ltd = (List<TeamTableData>)SerializationManager.ReadFileObject("STeamTableData", null);
        return ltd != null ? ltd : new List<TeamTableData>();
    }

    public static void SaveTeamTableData(List<TeamTableData> ltd)
    {
        SerializationManager.SaveFile("STeamTableData", ltd);
    }
    #endregion

    #region Teams
    /// <summary>
    /// Null when the team has no record yet (never bought nor played).
    /// </summary>
    public static TeamData ReadTeamData(int tg, int team)
    {
        return (TeamData)SerializationManager.ReadFileObject("STeamData_" + tg + "_" + team, null);
    }

    public static void SaveTeamData(TeamData td, int tg, int team)
    {
        SerializationManager.SaveFile("STeamData_" + tg + "_" + team, td);
    }

    public static void SetTeamPurchased(int tg, int team)
    {
        TeamData td = ReadTeamData(tg, team);
        if (td == null)
        {
            td = new TeamData();
        }
        td.isPurchased = true;
        SaveTeamData(td, tg, team);
    }

    /// <summary>
    /// A league is open for competitions once it was unlocked or when the player owns one of its
    /// teams (the first launch's gift team opens its league).
    /// </summary>
    public static bool IsTGCompetitionsAvailable(int tg)
    {
        if (PlayerPrefs.GetInt("LeagueUnlocked_" + tg, 0) == 1)
        {
            return true;
        }
        int teams = TeamsManager.GetTeamsInFolder(tg).Count;
        for (int i = 0; i < teams; i++)
        {
            TeamData td = ReadTeamData(tg, i);
            if (td != null && td.isPurchased)
            {
                return true;
            }
        }
        return false;
    }

    public static void UnlockLeague(int tg)
    {
        PlayerPrefs.SetInt("LeagueUnlocked_" + tg, 1);
    }
    #endregion

    #region Season fixtures
    /// <summary>
    /// The matches of season round rnd (0 to 13) from the LeagueRounds asset, which lists the
    /// rounds one after the other: x is the home team's row of the season table, y the away's.
    /// </summary>
    public static List<Vector2> ReadListMatches(int rnd)
    {
        LeagueRounds lr = (LeagueRounds)Resources.Load("50_LeagueRounds/LeagueRounds");
        return lr.leagueRoundsMatches.GetRange(rnd * matchesByRound, matchesByRound);
    }
    #endregion

    #region Formations
    public static bool IsFormationAvailable(int formIndex)
    {
        return PlayerPrefs.GetInt("FormationUnlocked_" + formIndex, 0) == 1;
    }

    public static void UnlockFormation(int formIndex)
    {
        PlayerPrefs.SetInt("FormationUnlocked_" + formIndex, 1);
    }
    #endregion

    #region Modes
    /// <summary>
    /// A tournament is under way once bought and until it ends.
    /// </summary>
    public static bool IsTournamentStarted()
    {
        TournamentData td = ReadTournamentData();
        return td.touPurchased && !td.touEnded;
    }

    public static bool IsSeasonStarted()
    {
        return !ReadSavedSeasonData().seasonEnded;
    }

    public static void SetLastModeEnded(GameTypes gt)
    {
        PlayerPrefs.SetInt("LastModeEnded", (int)gt);
    }

    /// <summary>
    /// -1, no mode, until one has ended.
    /// </summary>
    public static GameTypes GetLastModeEnded()
    {
        return (GameTypes)PlayerPrefs.GetInt("LastModeEnded", -1);
    }

    public static void SetLastModeLost(GameTypes gt)
    {
        PlayerPrefs.SetInt("LastModeLost", (int)gt);
    }

    /// <summary>
    /// The mode of the last loss, told once: the read clears it (-1, no mode), so the menu sends
    /// the player back to the lost mode only on its first start after the loss.
    /// </summary>
    public static GameTypes GetLastModeLost()
    {
        GameTypes gt = (GameTypes)PlayerPrefs.GetInt("LastModeLost", -1);
        PlayerPrefs.SetInt("LastModeLost", -1);
        return gt;
    }
    #endregion

    #region Clocks and last choices
    public static bool ReadDailyRewardClockRunning()
    {
        return PlayerPrefs.GetInt("DailyRewardClockRunning", 0) == 1;
    }

    public static void SaveDailyRewardClockRunning(bool isRunning)
    {
        PlayerPrefs.SetInt("DailyRewardClockRunning", isRunning ? 1 : 0);
    }

    public static bool ReadHourRewardClockRunning()
    {
        return PlayerPrefs.GetInt("HourRewardClockRunning", 0) == 1;
    }

    public static void SaveHourRewardClockRunning(bool isRunning)
    {
        PlayerPrefs.SetInt("HourRewardClockRunning", isRunning ? 1 : 0);
    }

    /// <summary>
    /// The shop's coins panel to open on arrival: 0 gold, 1 money, -1 none.
    /// </summary>
    public static void SaveGotoPanelByIndex(int pIdx)
    {
        PlayerPrefs.SetInt("GotoCoinsPanel", pIdx);
    }

    public static int ReadGotoCoinsPanelByIndex()
    {
        return PlayerPrefs.GetInt("GotoCoinsPanel", -1);
    }

    public static void SaveLastTeamsGroupUsed(int tg)
    {
        PlayerPrefs.SetInt("LastTeamsGroupUsed", tg);
    }

    public static int ReadLastTeamsGroupUsed()
    {
        return PlayerPrefs.GetInt("LastTeamsGroupUsed", 0);
    }

    public static void SaveLastTeamUsed(int team)
    {
        PlayerPrefs.SetInt("LastTeamUsed", team);
    }

    public static void SaveLastFormationUsed(int formIndex)
    {
        PlayerPrefs.SetInt("LastFormationUsed", formIndex);
    }

    public static int ReadLastFormationUsed()
    {
        return PlayerPrefs.GetInt("LastFormationUsed", 0);
    }
    #endregion

    #region World Cup
    /// <summary>
    /// The team index at position pos of World Cup group wcGroup (0 to 7 for groups A to H), -1
    /// where there is none. The first read draws the teams of teams group 0 into the groups, four
    /// a group in random order as far as they go, and saves the draw.
    /// </summary>
    public static int GetWorldCupTeamIndex(int wcGroup, int pos)
    {
        WorldCupData wcd = (WorldCupData)SerializationManager.ReadFileObject("SWorldCupData", null);
        if (wcd == null)
        {
            wcd = new WorldCupData();
        }

        if (wcd.isNotFilled)
        {
            List<int> teams = new List<int>();
            int total = TeamsManager.GetTeamsInFolder(0).Count;
            for (int i = 0; i < total; i++)
            {
                teams.Insert(Random.Range(0, teams.Count + 1), i);
            }
            for (int i = 0; i < teams.Count && i / 4 < 8; i++)
            {
                WorldCupGroupList(wcd, i / 4).Add(teams[i]);
            }
            wcd.isNotFilled = false;
            SerializationManager.SaveFile("SWorldCupData", wcd);
        }

        if (wcGroup < 0 || wcGroup > 7)
        {
            return -1;
        }
        List<int> group = WorldCupGroupList(wcd, wcGroup);
        return pos >= 0 && pos < group.Count ? group[pos] : -1;
    }

    static List<int> WorldCupGroupList(WorldCupData wcd, int wcGroup)
    {
        switch (wcGroup)
        {
            case 0: return wcd.worldCupGroupA;
            case 1: return wcd.worldCupGroupB;
            case 2: return wcd.worldCupGroupC;
            case 3: return wcd.worldCupGroupD;
            case 4: return wcd.worldCupGroupE;
            case 5: return wcd.worldCupGroupF;
            case 6: return wcd.worldCupGroupG;
            default: return wcd.worldCupGroupH;
        }
    }
    #endregion
}
