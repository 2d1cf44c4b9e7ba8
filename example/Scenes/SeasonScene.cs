/*
 * Builds the season scene from code: a SeasonTable holding eight parallel lists of row widgets,
 * and a SeasonManager wired to that table and to its Play and Menu buttons. The table gets one row
 * for each team slot of the largest teams group, so TeamsGroupsManager.teamsGroupsList must be
 * filled before Build runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 2.0_Season-c#: the table (SeasonTable, one row for each team of the largest league: icon, goals
/// for, against, difference, won, drawn, lost, points) and the round controller with its Play and
/// Menu buttons.
/// </summary>
public static class SeasonScene
{
    public static void Build()
    {
        SeasonTable table = Host.Add<SeasonTable>("SeasonTable");
        table.teamsIcon = new List<GameObject>();
        table.gfValue = new List<Text>();
        table.gaValue = new List<Text>();
        table.gdValue = new List<Text>();
        table.winValue = new List<Text>();
        table.drawValue = new List<Text>();
        table.loseValue = new List<Text>();
        table.pointsValue = new List<Text>();
        // The row count is the largest team count among the groups: groups of 8 and 6 teams give 8
        // rows. With no groups the count stays 0 and no rows are built.
        int rows = 0;
        foreach (TeamsGroup tg in TeamsGroupsManager.teamsGroupsList)
            rows = Mathf.Max(rows, tg.teams.Count);
        for (int i = 0; i < rows; i++)
        {
            // Each row object parents its icon and seven Text cells, all named by the row index,
            // so index i in every list points to the same row.
            GameObject row = Host.Obj("Row" + i, table.gameObject);
            table.teamsIcon.Add(Host.Add<Image>("Row" + i + "_Icon", row).gameObject);
            table.gfValue.Add(Host.Add<Text>("Row" + i + "_GF", row));
            table.gaValue.Add(Host.Add<Text>("Row" + i + "_GA", row));
            table.gdValue.Add(Host.Add<Text>("Row" + i + "_GD", row));
            table.winValue.Add(Host.Add<Text>("Row" + i + "_W", row));
            table.drawValue.Add(Host.Add<Text>("Row" + i + "_D", row));
            table.loseValue.Add(Host.Add<Text>("Row" + i + "_L", row));
            table.pointsValue.Add(Host.Add<Text>("Row" + i + "_Pts", row));
        }

        SeasonManager sm = Host.Add<SeasonManager>("SeasonManager");
        sm.seasonTable = table;
        sm.btnPlay = Host.Add<Button>("btnPlay", sm.gameObject);
        sm.btnMenu = Host.Add<Button>("btnMenu", sm.gameObject);
    }
}
