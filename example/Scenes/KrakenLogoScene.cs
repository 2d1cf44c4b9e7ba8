/// <summary>
/// 2.0_KrakenLogo-c#, the first scene: the managers kept across scenes and the start, which loads
/// the menu once Adman is ready.
/// </summary>
public static class KrakenLogoScene
{
    public static void Build()
    {
        Host.Add<Adman>("Adman");
        Host.Add<InAppPurchaseManager>("InAppPurchaseManager");
        Host.Add<GameServicesManager>("GameServicesManager");
        Host.Add<AnalyticsManager>("AnalyticsManager");
        Host.Add<SentencesReader>("SentencesReader");
        Host.Add<StartupManager>("StartupManager");
    }
}
