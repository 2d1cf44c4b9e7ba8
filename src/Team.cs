/*
 * Asset data for one team: its group and team indices, its name, kit textures and UI sprites for
 * Android and iOS, and a shop image.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Team", menuName = "CustomScriptables/Team", order = 2)]
public class Team : ScriptableObject
{
    // Team general config
    [Header("Team General Data")]
    public int teamsGroupIndex;
    public int teamIndex;

    public string teamName = "None";

    [Header ("Team Images Game")]
    public Texture2D teamEquipationAndroid;
    public Texture2D teamEquipationIos;

    [Header ("Team Images UI")]
    public Sprite teamImageAndroid;
    public Sprite teamImageIos;
    public Sprite teamShopImage;
}
