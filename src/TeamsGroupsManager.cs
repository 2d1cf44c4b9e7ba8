/*
 * Loads every TeamsGroup asset from the Resources folder "10_TeamsGroups" on first access and
 * caches the list. It returns groups by index and reports how many groups there are.
 */
using System.Collections.Generic;
using UnityEngine;

using System.Linq;

public static class TeamsGroupsManager
{
    static List <TeamsGroup> teamsGroupsListR;

    public static List<TeamsGroup> teamsGroupsList {
        get {
            if (teamsGroupsListR == null)
            {
                // The list loads once. The setter discards any value assigned to it.
                teamsGroupsListR = Resources.LoadAll<TeamsGroup>("10_TeamsGroups").ToList();
            }

            return teamsGroupsListR;
        } set {}
    }

    public static TeamsGroup GetTeamsGroupByIndex (int groupIndex)
    {
        // An index at or beyond Count falls back to the first group.
        if (groupIndex < teamsGroupsList.Count)
        {
            return teamsGroupsList[groupIndex];
        }

        return teamsGroupsList[0];
    }

    public static int TotalTeamsGroups ()
    {
        return teamsGroupsList.Count;
    }
}
