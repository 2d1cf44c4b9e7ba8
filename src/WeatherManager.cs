/*
 * When the intro ends, rolls against weatherFxProbability and may pick one weather effect at
 * random. It turns the effect on after a delay of 2 s up to gameTimer. A second roll then decides
 * whether looping stops 30 to 90 s later.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeatherManager : MonoBehaviour
{
	public List<ParticleSystem> weatherFx;
	[Range (0, 100)]
	public int  weatherFxProbability;

	int selectedIndex;
	ParticleSystem.MainModule selectedFx;

	void OnEnable ()
	{
		EventManager.OnIntroEnds -= CalculateWeather;
		EventManager.OnIntroEnds += CalculateWeather;
	}

	void OnDisable ()
	{
		EventManager.OnIntroEnds -= CalculateWeather;
	}

	void CalculateWeather ()
	{
		// The integer range gives 0 to 99, so a probability of 30 passes 30 of the 100 values.
		if (Random.Range (0, 100) >= weatherFxProbability)
			return;
		
		selectedIndex = Random.Range (0, weatherFx.Count);
		selectedFx = weatherFx [selectedIndex].main;
		Invoke ("ActivateWeatherFx", Random.Range (2f, GlobalConfiguration.gameTimer));

	}

	void ActivateWeatherFx ()
	{
		weatherFx [selectedIndex].gameObject.SetActive (true);
		// MainModule setters write through to the particle system, so the cached copy still
		// controls it.
		selectedFx.loop = true;
		Random.InitState (Mathf.FloorToInt (Time.realtimeSinceStartup));
		if (Random.Range (0, 100) > weatherFxProbability)
			Invoke ("DeactivateWeatherFx", Random.Range (30f, 90f));
	}

	void DeactivateWeatherFx ()
	{
		selectedFx.loop = false;
	}
}
