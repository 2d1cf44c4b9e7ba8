/// <summary>
/// 2.0_Game-c#: the match – the pitch, the pieces, the ball and GlobalGameManager with its UI,
/// built by PitchBuilder.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        PitchBuilder.Build(false);
    }
}
