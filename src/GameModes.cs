/// <summary>
/// NextMatchData.gameMode values: 0 tournament, 1 quick match, 2 friendly (two players on one
/// device), 3 season, 4 penalties, 6 simulated multiplayer.
/// </summary>
public enum GameModes
{
    TwoPlayer = 2
}
