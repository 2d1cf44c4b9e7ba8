/// <summary>
/// The mode a run of matches ended or was lost in, numbered as RewardsManager's comments number
/// them (0 tournaments, 1 season, 3 multiplayer simulator).
/// </summary>
public enum GameTypes
{
    Tournament = 0,
    Season = 1,
    FakeMulti = 3
}
