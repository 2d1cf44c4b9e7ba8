/*
 * Asset holding the stat increment for each upgrade step. TeamsManager sums x, y and z into team
 * stats and returns all four components through GetNextStat and GetMaxStats. statsNote is
 * inspector text describing the components.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TeamsStatsProgress", menuName = "CustomScriptables/Teams Stats Progress", order=3)]
public class TeamsStatsProgress : ScriptableObject {
	
	[TextArea(3,6)]
	[Header("Mejoras")]
	public string statsNote="Incremento de cada stat en función de la mejora que se trate.\nTras los 5 primeros partidos jugados la mejora disponible será la correspondiente al elemento 0 del array.\nTras los 10 primeros partidos, será la del elemento 1... y así, sucesivamente.\nstatsEvo.x = Strength, statsEvo.y = Time, statsEvo.z = Accuracy, statsEvo.w = Price.";
	public Vector4[] statsEvo = new Vector4[4];
}
