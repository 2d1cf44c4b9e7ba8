/// <summary>
/// The shop's groups, in the order of ShopMenuManager's mainGroups.
/// </summary>
public enum ShopMenuPanels
{
    MainGroup = 0,
    LeaguesGroup = 1,
    Strategy = 2,
    Gold = 3,
    Money = 4,
    Teams = 5,
    Messages = 6
}
