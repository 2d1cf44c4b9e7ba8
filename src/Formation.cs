/*
 * Asset describing one formation: its index, icon, name, unit positions and a three-part price.
 * The asset is created from the CustomScriptables menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Formation", menuName = "CustomScriptables/Formation", order=3)]
public class Formation : ScriptableObject {
	public int formIndex;
	public Sprite formIcon;
	public string formName=string.Empty;
	[Header ("Positions")]
	public List<Vector3> formPositions = new List<Vector3> ();
	[TextArea(1,1)]
	public string leaguePricesComment = "x -> Soft Coins, y -> Hard Coins, z -> Money";
	public Vector3 formPrice = Vector3.zero;
}
