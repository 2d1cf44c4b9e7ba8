/*
 * Animates two groups of sprite lights around the roulette. While idle, the "on" group blinks
 * every 0.67 s after a 1 s delay. When the roulette starts, the blink stops, every on-light goes
 * dark, and a chase runs every 0.2 s. The chase lights one light and darkens the one lit before
 * it, stepping the index downward and wrapping around. When the roulette ends, the chase stops and
 * the idle blink returns with all lights lit.
 */
using UnityEngine;

public class RouletteLights : MonoBehaviour
{
    public GameObject onLightsGroup;
    public GameObject offLightsGroup;

    [SerializeField]
    SpriteRenderer[] onLights;
    [SerializeField]
    SpriteRenderer[] offLights;

    bool isSpinning;

    int lightIndex;
    int lastLightIndex;

    void Awake ()
    {
        // The arrays are filled once, here. The chase indexes onLights, so the on group needs at
        // least one SpriteRenderer child.
        onLights = onLightsGroup.transform.GetComponentsInChildren<SpriteRenderer>();
        offLights = offLightsGroup.transform.GetComponentsInChildren<SpriteRenderer>();
    }

    void OnEnable ()
    {
        EventManager.OnRouletteStarts -= BeginOfTry;
        EventManager.OnRouletteStarts += BeginOfTry;

        EventManager.OnRouletteEnds -= EndOfTry;
        EventManager.OnRouletteEnds += EndOfTry;

        InitLights ();
    }

    void InitLights ()
    {
        OnLightsGroupFirstState ();

        // Each call starts a new repeating invoke. BeginOfTry and OnDisable cancel it.
        InvokeRepeating ("WaitingForSpin", 1.0f, 0.67f);
    }

    void OnLightsGroupFirstState ()
    {
        onLightsGroup.SetActive (true);

        foreach (var light in onLights)
        {
            light.gameObject.SetActive (true);
        }
    }

    void OnDisable ()
    {
        EventManager.OnRouletteStarts -= BeginOfTry;
        EventManager.OnRouletteEnds -= EndOfTry;
        // OnEnable starts the idle blink again.
        CancelInvoke ("WaitingForSpin");
    }

    void WaitingForSpin ()
    {
        if (onLightsGroup.activeSelf)
        {
            onLightsGroup.SetActive (false);
        }
        else
        {
            onLightsGroup.SetActive (true);
        }
    }

    void BeginOfTry ()
    {
        isSpinning = true;

        CancelInvoke ("WaitingForSpin");

        OnLightsGroupWhileInitState ();

        InvokeRepeating ("WhileSpinning", 0.2f, 0.2f);
    }

    void OnLightsGroupWhileInitState ()
    {
        onLightsGroup.SetActive (true);

        foreach (var light in onLights)
        {
            light.gameObject.SetActive (false);
        }

        lightIndex = onLights.Length - 1;
    }

    void WhileSpinning ()
    {
        // Because the index moves downward, the light lit on the previous tick is at index + 1,
        // wrapping from the last light to 0. With 8 lights, the first tick lights 7 and darkens 0.
        // The next tick lights 6 and darkens 7.
        lastLightIndex = lightIndex == (onLights.Length - 1) ? 0 : lightIndex + 1;

        onLights[lightIndex].gameObject.SetActive (true);
        onLights[lastLightIndex].gameObject.SetActive (false);

        lightIndex--;

        // When the index passes below 0, it wraps to the last light.
        lightIndex = lightIndex < 0 ? onLights.Length - 1 : lightIndex;

    }

    void EndOfTry ()
    {
        isSpinning = false;

        // After the chase is cancelled, InitLights relights every on-light and restarts the idle
        // blink.
        CancelInvoke ("WhileSpinning");

        InitLights ();
    }
}
