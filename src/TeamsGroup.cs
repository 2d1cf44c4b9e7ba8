/*
 * Asset data for a group of teams: index, icon, name, member teams, basic stats, and league and
 * tournament prices and rewards. The TextArea comment strings appear in the inspector to document
 * what each Vector3 component holds. For stats, x is strength, y is time and z is accuracy. For
 * prices and rewards, x is soft coins, y is hard coins and z is money. These strings are only
 * labels beside the data they describe.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TeamsGroup", menuName = "CustomScriptables/Teams Group", order = 1)]
public class TeamsGroup : ScriptableObject
{
    public int    teamsGroupIndex;
    public Sprite teamsGroupIcon;

    [Header ("Teams")]
    public List <Team> teams;

    public string teamsGroupName = string.Empty;

    [TextArea (1, 1), Header("Basic Stats")]
    public string basicStatsComment = "x -> Strength, y -> Time, z -> Accuracy";
    public List <Vector3> teamBasicStats = new List<Vector3> ();

    [Header("League Price")]
    [TextArea(1, 1)]
    public string leaguePricesComment = "x -> Soft Coins, y -> Hard Coins, z -> Money";
    public Vector3 teamsLeagueShopPrice = Vector3.zero;

    [TextArea(1, 1)]
    public string leagueRewardsComment = "x -> Soft Coins, y -> Hard Coins, z -> Money";
    public Vector3 teamsLeagueRewards = Vector3.zero;

    [Header ("Tournaments Prices")]
    [TextArea(7, 7)]
    public string tournamentsComment = "Tournaments:\n0.- 1 Goal.\n1.- 3 Goals.\n2.- Normal.\n3.- 1 Minute.\n4.- Faults.\n(x -> Soft Coins, y -> Hard Coins, z -> Money)";

    /// <summary>
    /// Per tournamentsComment, entries follow the tournament order 0 to 4: 1 Goal, 3 Goals, Normal,
    /// 1 Minute, Faults.
    /// </summary>
    public List <Vector3> teamsGroupsTournPrices = new List <Vector3> ();
    public List <Vector2> teamsGroupsTournRewards = new List <Vector2> ();

    [Header ("Teams: SC/HC/€ Prices"), Tooltip ("x -> Soft Coins, y -> Hard Coins, z -> Money")]
    public List<Vector3> teamShopPrice = new List<Vector3> ();
}
