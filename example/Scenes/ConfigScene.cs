/*
 * Builds the match set-up scene as one object tree rooted at a SelectionMainController, filling
 * the controller's fields with buttons, labels, stats bars and CanvasGroups created beneath it,
 * plus a separate top-level rewarded-stats object that the controller reaches only through its
 * rewardedStatsGroup field. Each player's area nests a league, a team and a formation group; only
 * the league group starts shown. The rewarded-stats object is built fully and then switched off,
 * so none of its buttons can be clicked until something activates it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 2.0_Config-c#: the match set-up – SelectionMainController with each player's league, team and
/// formation groups, the stadium group, the arrows and buttons (named after their fields), the
/// stats bars of ten toggles, and the rewarded-stats panel (RewardedStats, TogglesAnim) that a
/// quick match opens before it loads the game.
/// </summary>
public static class ConfigScene
{
    /// <summary>
    /// The order matters only in that each group must exist before its children are created under
    /// its gameObject; the controller component is added first so every later line can assign its
    /// fields.
    /// </summary>
    public static void Build()
    {
        GameObject root = Host.Obj("SelectionMainController");
        SelectionMainController smc = root.AddComponent<SelectionMainController>();

        // These three buttons sit directly on the root, outside every CanvasGroup built here, so
        // no CanvasGroup from this scene can stop Host.Click from pressing them.
        smc.btnMenu = PitchBuilder.Btn("btnMenu", root);
        smc.btnPlay = PitchBuilder.Btn("btnPlay", root);
        smc.btnReset = PitchBuilder.Btn("btnReset", root);

        // Player one: league, team (with its stats bars) and formation
        smc.player1Group = Group("player1Group", root, true);
        // The league group starts shown and the team and formation groups hidden. Host.Click
        // checks every CanvasGroup above a button, so clicking teamLeftArrowP1 answers "not
        // interactable" until its group's interactable flag is turned on.
        smc.leagueGroupP1 = Group("leagueGroupP1", smc.player1Group.gameObject, true);
        smc.leagueNameP1 = PitchBuilder.Label("leagueNameP1", smc.leagueGroupP1.gameObject);
        smc.leagueLeftArrowP1 = PitchBuilder.Btn("leagueLeftArrowP1", smc.leagueGroupP1.gameObject);
        smc.leagueRightArrowP1 = PitchBuilder.Btn("leagueRightArrowP1", smc.leagueGroupP1.gameObject);
        smc.leagueBtnSelectP1 = PitchBuilder.Btn("leagueBtnSelectP1", smc.leagueGroupP1.gameObject);
        // Lockers are bare objects with no component; the controller gets only the GameObject.
        smc.leagueLockerP1 = Host.Obj("leagueLockerP1", smc.leagueGroupP1.gameObject);

        smc.teamGroupP1 = Group("teamGroupP1", smc.player1Group.gameObject, false);
        smc.teamNameP1 = PitchBuilder.Label("teamNameP1", smc.teamGroupP1.gameObject);
        smc.teamLeftArrowP1 = PitchBuilder.Btn("teamLeftArrowP1", smc.teamGroupP1.gameObject);
        smc.teamRightArrowP1 = PitchBuilder.Btn("teamRightArrowP1", smc.teamGroupP1.gameObject);
        smc.teamBtnFormationP1 = PitchBuilder.Btn("teamBtnFormationP1", smc.teamGroupP1.gameObject);
        smc.teamBtnLeagueP1 = PitchBuilder.Btn("teamBtnLeagueP1", smc.teamGroupP1.gameObject);
        smc.teamBtnBackP1 = PitchBuilder.Btn("teamBtnBackP1", smc.teamGroupP1.gameObject);
        smc.teamLockerP1 = Host.Obj("teamLockerP1", smc.teamGroupP1.gameObject);
        // The stats bars live inside the team group, so they share its alpha and interactable
        // state.
        smc.strMainBarP1 = PitchBuilder.Bar("strMainBarP1", smc.teamGroupP1.gameObject);
        smc.timeMainBarP1 = PitchBuilder.Bar("timeMainBarP1", smc.teamGroupP1.gameObject);
        smc.accMainBarP1 = PitchBuilder.Bar("accMainBarP1", smc.teamGroupP1.gameObject);

        smc.formGroupP1 = Group("formGroupP1", smc.player1Group.gameObject, false);
        smc.formTeamNameP1 = PitchBuilder.Label("formTeamNameP1", smc.formGroupP1.gameObject);
        smc.formNameP1 = PitchBuilder.Label("formNameP1", smc.formGroupP1.gameObject);
        smc.formLeftArrowP1 = PitchBuilder.Btn("formLeftArrowP1", smc.formGroupP1.gameObject);
        smc.formRightArrowP1 = PitchBuilder.Btn("formRightArrowP1", smc.formGroupP1.gameObject);
        smc.formBtnTeamP1 = PitchBuilder.Btn("formBtnTeamP1", smc.formGroupP1.gameObject);
        smc.formBtnBackP1 = PitchBuilder.Btn("formBtnBackP1", smc.formGroupP1.gameObject);
        smc.formLockerP1 = Host.Obj("formLockerP1", smc.formGroupP1.gameObject);

        // Player two, the same
        smc.player2Group = Group("player2Group", root, true);
        // Every name carries a P1 or P2 suffix because Host.Find and Host.Click select objects by
        // name alone; two objects with one name would leave the command picking whichever it meets
        // first.
        smc.leagueGroupP2 = Group("leagueGroupP2", smc.player2Group.gameObject, true);
        smc.leagueNameP2 = PitchBuilder.Label("leagueNameP2", smc.leagueGroupP2.gameObject);
        smc.leagueLeftArrowP2 = PitchBuilder.Btn("leagueLeftArrowP2", smc.leagueGroupP2.gameObject);
        smc.leagueRightArrowP2 = PitchBuilder.Btn("leagueRightArrowP2", smc.leagueGroupP2.gameObject);
        smc.leagueBtnSelectP2 = PitchBuilder.Btn("leagueBtnSelectP2", smc.leagueGroupP2.gameObject);
        smc.leagueLockerP2 = Host.Obj("leagueLockerP2", smc.leagueGroupP2.gameObject);

        smc.teamGroupP2 = Group("teamGroupP2", smc.player2Group.gameObject, false);
        smc.teamNameP2 = PitchBuilder.Label("teamNameP2", smc.teamGroupP2.gameObject);
        smc.teamLeftArrowP2 = PitchBuilder.Btn("teamLeftArrowP2", smc.teamGroupP2.gameObject);
        smc.teamRightArrowP2 = PitchBuilder.Btn("teamRightArrowP2", smc.teamGroupP2.gameObject);
        smc.teamBtnFormationP2 = PitchBuilder.Btn("teamBtnFormationP2", smc.teamGroupP2.gameObject);
        smc.teamBtnLeagueP2 = PitchBuilder.Btn("teamBtnLeagueP2", smc.teamGroupP2.gameObject);
        smc.teamBtnBackP2 = PitchBuilder.Btn("teamBtnBackP2", smc.teamGroupP2.gameObject);
        smc.teamLockerP2 = Host.Obj("teamLockerP2", smc.teamGroupP2.gameObject);
        smc.strMainBarP2 = PitchBuilder.Bar("strMainBarP2", smc.teamGroupP2.gameObject);
        smc.timeMainBarP2 = PitchBuilder.Bar("timeMainBarP2", smc.teamGroupP2.gameObject);
        smc.accMainBarP2 = PitchBuilder.Bar("accMainBarP2", smc.teamGroupP2.gameObject);

        smc.formGroupP2 = Group("formGroupP2", smc.player2Group.gameObject, false);
        smc.formTeamNameP2 = PitchBuilder.Label("formTeamNameP2", smc.formGroupP2.gameObject);
        smc.formNameP2 = PitchBuilder.Label("formNameP2", smc.formGroupP2.gameObject);
        smc.formLeftArrowP2 = PitchBuilder.Btn("formLeftArrowP2", smc.formGroupP2.gameObject);
        smc.formRightArrowP2 = PitchBuilder.Btn("formRightArrowP2", smc.formGroupP2.gameObject);
        smc.formBtnTeamP2 = PitchBuilder.Btn("formBtnTeamP2", smc.formGroupP2.gameObject);
        smc.formBtnBackP2 = PitchBuilder.Btn("formBtnBackP2", smc.formGroupP2.gameObject);
        smc.formLockerP2 = Host.Obj("formLockerP2", smc.formGroupP2.gameObject);

        // Stadium
        smc.stadiumGroup = Group("stadiumGroup", root, true);
        smc.stadName = PitchBuilder.Label("stadName", smc.stadiumGroup.gameObject);
        // The stadium icon is the only plain Image in the controller's tree; every other child
        // comes from PitchBuilder or Host.Obj.
        smc.stadIcon = Host.Add<Image>("stadIcon", smc.stadiumGroup.gameObject);
        smc.stadLeftArrow = PitchBuilder.Btn("stadLeftArrow", smc.stadiumGroup.gameObject);
        smc.stadRightArrow = PitchBuilder.Btn("stadRightArrow", smc.stadiumGroup.gameObject);

        // The rewarded-stats panel, closed until a quick match's Play
        GameObject rewarded = Host.Obj("rewardedStatsGroup");
        // Built without a parent, so this object is a second root beside SelectionMainController
        // and is not hidden or shown by any of its CanvasGroups.
        smc.rewardedStatsGroup = rewarded;
        RewardedStats rs = rewarded.AddComponent<RewardedStats>();
        // The stats panel holds the three video buttons, the no-thanks button and the three bars;
        // it stays active inside rewarded.
        rs.rewStatsPanel = Host.Obj("rewStatsPanel", rewarded);
        rs.btnStrVideo = PitchBuilder.Btn("btnStrVideo", rs.rewStatsPanel);
        rs.btnTimeVideo = PitchBuilder.Btn("btnTimeVideo", rs.rewStatsPanel);
        rs.btnAccVideo = PitchBuilder.Btn("btnAccVideo", rs.rewStatsPanel);
        rs.btnNoThanks = PitchBuilder.Btn("btnNoThanks", rs.rewStatsPanel);
        // Only the bars' GameObjects are kept, since RewardedStats stores these bars as
        // GameObjects.
        rs.strMainBar = PitchBuilder.Bar("strMainBar", rs.rewStatsPanel).gameObject;
        rs.timeMainBar = PitchBuilder.Bar("timeMainBar", rs.rewStatsPanel).gameObject;
        rs.accMainBar = PitchBuilder.Bar("accMainBar", rs.rewStatsPanel).gameObject;
        // The thanks panel's bars are read when the panel opens, so they stay active beside it.
        rs.rewThanksPanel = Host.Obj("rewThanksPanel", rewarded);
        rs.rewLabel = PitchBuilder.Label("rewLabel", rs.rewThanksPanel);
        rs.tmpStrMainBar = PitchBuilder.Bar("tmpStrMainBar", rewarded).gameObject;
        // Each temporary bar gets its own DOTweenAnimation, added after PitchBuilder.Bar returns
        // it.
        rs.tmpStrMainBar.AddComponent<DOTweenAnimation>();
        rs.tmpTimeMainBar = PitchBuilder.Bar("tmpTimeMainBar", rewarded).gameObject;
        rs.tmpTimeMainBar.AddComponent<DOTweenAnimation>();
        rs.tmpAccMainBar = PitchBuilder.Bar("tmpAccMainBar", rewarded).gameObject;
        rs.tmpAccMainBar.AddComponent<DOTweenAnimation>();
        // The thanks panel is switched off on its own, so activating rewarded later brings back
        // the stats panel and the temporary bars but leaves the thanks panel off.
        rs.rewThanksPanel.SetActive(false);
        // TogglesAnim is added only after every child exists, beside RewardedStats on the same
        // object.
        rewarded.AddComponent<TogglesAnim>();
        // With rewarded off, every object below it is inactive in the hierarchy: Host.Click
        // answers "no active button", Host.Show lists none of its Texts, yet Host.Find still
        // returns these objects when no active object shares the name.
        rewarded.SetActive(false);
    }

    /// <summary>
    /// Sets alpha, interactable and blocksRaycasts from the one flag. For example, shown false
    /// gives alpha 0, interactable false and blocksRaycasts false, so the group is invisible and
    /// blocks Host.Click on every button beneath it.
    /// </summary>
    static CanvasGroup Group(string name, GameObject parent, bool shown)
    {
        CanvasGroup cg = Host.Add<CanvasGroup>(name, parent);
        cg.alpha = shown ? 1f : 0f;
        cg.interactable = shown;
        cg.blocksRaycasts = shown;
        return cg;
    }
}
