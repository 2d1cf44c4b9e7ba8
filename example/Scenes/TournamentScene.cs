/*
 * Builds the tournament scene from code: a TournamentManager with an AudioSource and the bracket
 * images, plus a TournamentPrize with a TextMesh label. The bracket has eight first-round images,
 * four second-round, two final and one winner, all children of the manager's object, together with
 * its Start and Menu buttons.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 2.0_Tournament-c#: TournamentManager with the bracket (eight, four and two team images and the
/// winner's), its Start and Menu buttons and audio, and TournamentPrize.
/// </summary>
public static class TournamentScene
{
    public static void Build()
    {
        TournamentManager tm = Host.Add<TournamentManager>("TournamentManager");
        tm.gameObject.AddComponent<AudioSource>();
        tm.firstRoundTeams = new System.Collections.Generic.List<Image>();
        tm.secondRoundTeams = new System.Collections.Generic.List<Image>();
        tm.finalRoundTeams = new System.Collections.Generic.List<Image>();
        // List order follows the creation index, so entry i of each round list is the image named
        // Tour8_i, Tour4_i or Tour2_i.
        for (int i = 0; i < 8; i++)
            tm.firstRoundTeams.Add(Host.Add<Image>("Tour8_" + i, tm.gameObject));
        for (int i = 0; i < 4; i++)
            tm.secondRoundTeams.Add(Host.Add<Image>("Tour4_" + i, tm.gameObject));
        for (int i = 0; i < 2; i++)
            tm.finalRoundTeams.Add(Host.Add<Image>("Tour2_" + i, tm.gameObject));
        tm.winnerTeam = Host.Add<Image>("TourWinner", tm.gameObject);
        tm.btnStart = Host.Add<Button>("btnStart", tm.gameObject);
        tm.btnMenu = Host.Add<Button>("btnMenu", tm.gameObject);

        TournamentPrize prize = Host.Add<TournamentPrize>("TournamentPrize");
        prize.prizeText = Host.Add<TextMesh>("TourPrize", prize.gameObject);
    }
}
