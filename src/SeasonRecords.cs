/// <summary>
/// Serializable best records of the seasons played in one league: how many were played and won,
/// the four trophies of the last one, its matches and goals, the final position and the team.
/// </summary>
[System.Serializable]
public class SeasonRecords
{
    public int seasonTimes;
    public int seasonTimesWon;

    public bool seasonWinnerBall;
    public bool seasonAllMatchBall;
    public bool seasonGoalerBall;
    public bool seasonDefenderBall;

    public int winMatches;
    public int drawMatches;
    public int loseMatches;

    public int seasonGoalsFavour;
    public int seasonGoalsAgainst;
    public int seasonGoalsDif;

    public int seasonFinalPosition = -1;
    public int seasonTeamsGroup = -1;
    public int seasonTeam = -1;
}
