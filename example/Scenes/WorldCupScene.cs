using UnityEngine.UI;

/// <summary>
/// 2.0_WorldCup-c#: the eight groups A..H (WorldCupGroup 0..7), four teams each with icon, name
/// and points.
/// </summary>
public static class WorldCupScene
{
    public static void Build()
    {
        for (int g = 0; g < 8; g++)
        {
            string letter = ((char)('A' + g)).ToString();
            WorldCupGroup group = Host.Add<WorldCupGroup>("WorldCupGroup_" + letter);
            group.worldCupGroupIndex = g;
            for (int i = 0; i < 4; i++)
            {
                group.countryIcon.Add(Host.Add<Image>("WC_" + letter + i + "_Icon", group.gameObject));
                group.countryName.Add(Host.Add<Text>("WC_" + letter + i + "_Name", group.gameObject));
                group.countryPoints.Add(Host.Add<Text>("WC_" + letter + i + "_Points", group.gameObject));
            }
        }
    }
}
