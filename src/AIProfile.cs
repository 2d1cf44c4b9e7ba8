/// <summary>
/// How the CPU uses the emoji chat; ChatSendMessage draws one of the four at random.
/// </summary>
public enum AIProfile
{
    NoAnswer,
    OnlyAnswer,
    OnGoals,
    OnGoalsAndAnswer
}
