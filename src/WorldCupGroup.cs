using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorldCupGroup : MonoBehaviour
{
	public int worldCupGroupIndex;
	bool isAndroid;

	[Header ("UI Elements")]
	public List<Image> countryIcon = new List<Image> ();
	public List<Text> countryName = new List<Text> ();
	public List<Text> countryPoints = new List<Text> ();

	void Awake ()
	{
		isAndroid = false;
		#if UNITY_ANDROID && ! UNITY_EDITOR
		isAndroid = true;
		#endif
	}

	void OnEnable ()
	{
		FillGroup ();
	}

	void OnDisable ()
	{
		
	}

	void FillGroup ()
	{
		Team t;
		int ti = 0;
		for (int i = 0; i < 4; i++) {
			ti = FilesOperations.GetWorldCupTeamIndex (worldCupGroupIndex, i);
			if (ti != -1) {
				t = TeamsManager.GetTeamByIndex (0, ti);
				countryIcon [i].sprite = isAndroid ? t.teamImageAndroid : t.teamImageIos;
				countryName [i].text =  t.teamName;
				countryPoints [i].text = "0";
			}
		}
	}
}
