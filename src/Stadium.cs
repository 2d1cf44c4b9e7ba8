/*
 * Asset describing a stadium: index, icon, name, render material and physics material.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Stadium", menuName = "CustomScriptables/Stadium", order=4)]
public class Stadium : ScriptableObject {
	public int stadIndex;
	public Sprite stadIcon;
	public string stadName=string.Empty;
    public Material stadMaterial;
    public PhysicMaterial stadPhysicsMaterial;
}
