/// <summary>
/// Tournament rules, numbered as TeamsGroup's tournaments comment numbers them (0 1 Goal ... 4 Faults).
/// </summary>
public enum GameRules
{
    OneGoal,
    ThreeGoals,
    Normal,
    FirstMinute,
    NoFouls
}
