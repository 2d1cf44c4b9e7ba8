/*
 * Static access to Formation assets in the 30_Formations resources folder. The forms property
 * loads them once and caches them. The other methods reload from disk on each call, either by file
 * name or with an availability filter from FilesOperations.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FormationsManager
{
	static List<Formation> formsRead;
	public static List<Formation> forms
	{
		get {
			if (formsRead == null) {
				formsRead = Resources.LoadAll<Formation>("30_Formations").ToList();
			}
			return formsRead;
		}
		// Assignments are discarded, so the list is set only by the getter's first load.
		set{ }
	}

	public static Formation GetFormationByIndex (int formIndex)
	{
		// Loads by the asset file name Formation_N, not by the formIndex field.
		Formation par = (Formation)Resources.Load ("30_Formations/Formation_" + formIndex.ToString ());
		return par;
	}

	/// <summary>
	/// Gets the available formations.
	/// </summary>
	/// <returns>The available formations.</returns>
	public static List<Formation> GetAvailableFormations ()
	{
		// Loads the folder afresh on each call rather than using the cached forms list.
		List<Formation> f = Resources.LoadAll<Formation> ("30_Formations").ToList ();
		List<Formation> par = new List<Formation> ();
		foreach (var i in f) {
			if (FilesOperations.IsFormationAvailable (i.formIndex)) {
				par.Add (i);
			}
		}
		return par;
	}

	/// <summary>
	/// Gets the formation positions.
	/// </summary>
	/// <returns>The formation positions.</returns>
	/// <param name="formIndex">Form index.</param>
	/// <param name="formUnit">Form unit.</param>
	public static Vector3 GetFormationPositions (int formIndex, int formUnit)
	{
		Formation f = (Formation)Resources.Load ("30_Formations/Formation_" + formIndex.ToString ());
		return f.formPositions [formUnit];
	}
}
