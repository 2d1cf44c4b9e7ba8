using UnityEngine.UI;

/// <summary>
/// 2.0_FakeMultiplayer-c#: FakeMultiplayerManager with its message, the rival's name and team icon.
/// </summary>
public static class FakeMultiplayerScene
{
    public static void Build()
    {
        FakeMultiplayerManager fm = Host.Add<FakeMultiplayerManager>("FakeMultiplayerManager");
        fm.msgLabel = Host.Add<Text>("MultiMessage", fm.gameObject);
        fm.rivalNameLabel = Host.Add<Text>("RivalName", fm.gameObject);
        fm.teamIcon = Host.Add<Image>("RivalTeamIcon", fm.gameObject);
    }
}
