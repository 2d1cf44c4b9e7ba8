/// <summary>
/// 2.0_Penalty-c#: the shoot-out – the match scene's pitch with one goal, the pieces on their
/// benches and PenaltyController, built by PitchBuilder.
/// </summary>
public static class PenaltyScene
{
    public static void Build()
    {
        PitchBuilder.Build(true);
    }
}
