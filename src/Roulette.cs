/*
 * Spins the prize wheel with physics and reports back when it stops. OnEnable caches the "Tope_0"
 * stopper position as the push point, records the wheel's rotation and position, and labels the
 * wheel for try 0. On the start event, Spin asks the root RouletteManager for a force factor and
 * pushes the body. LateUpdate then waits for the body to slow down. It then raises the
 * roulette-ends event and, 0.25 s later, freezes the body and asks the manager for the prize.
 */
using UnityEngine;

public class Roulette : MonoBehaviour
{
    public Transform regularRouletteTrf;
    Transform refStopper;

    Quaternion origRotation;
    Vector3    origPos;
    Vector3    forcePos;

    Rigidbody thisRgbd;

    bool      isSpinning;

    TextMesh[] prizesList = new TextMesh[8];

    void Awake ()
    {
        thisRgbd = GetComponent<Rigidbody>();
    }

    void OnEnable ()
    {
        refStopper = transform.Find("Tope_0");
        forcePos = new Vector3(refStopper.localPosition.x, refStopper.localPosition.y, 0.0f);
        
        // Removing the handler before adding it keeps a single subscription when the object is
        // enabled again after a disable.
        EventManager.OnRouletteSetPrizes -= SetNextTryPrizes;
        EventManager.OnRouletteSetPrizes += SetNextTryPrizes;

        EventManager.OnRouletteStarts -= Spin;
        EventManager.OnRouletteStarts += Spin;
        // This replaces the 8-slot array with one sized by the wheel's TextMesh children.
        // SetNextTryPrizes indexes it by tryConfig position, so the wheel needs at least as many
        // labels as the try has entries.
        prizesList = regularRouletteTrf.GetComponentsInChildren<TextMesh>();

        origRotation = regularRouletteTrf.localRotation;
        origPos      = regularRouletteTrf.localPosition;

        SetNextTryPrizes (0);
    }

    void OnDisable ()
    {
        EventManager.OnRouletteSetPrizes -= SetNextTryPrizes;
        EventManager.OnRouletteStarts -= Spin;
    }

    void SetNextTryPrizes (int tryNumber)
    {
        RouletteTry t = RouletteTriesManager.GetTryByIndex (tryNumber);

        for (int i = 0; i < t.tryConfig.Count; i++)
        {
            // Each label shows the prize amount (x) with group separators and no decimals, in the
            // current culture. A prize of zero or less leaves the slot blank.
            prizesList[i].text = t.tryConfig[i].x > 0.0f ? t.tryConfig[i].x.ToString ("N0") : string.Empty;
        }

        // Each new try starts from the rotation captured in OnEnable.
        ResetRotation ();
    }

    void ResetRotation ()
    {
        regularRouletteTrf.localRotation = origRotation;
    }

    void Spin ()
    {
        float luck = 0.0f;

        // The body must be non-kinematic for AddForceAtPosition to move it.
        thisRgbd.isKinematic = false;

        luck = transform.root.GetComponent<RouletteManager> ().CalculateLuck ();

        Debug.Log ("Fuerza: " + luck.ToString ());

        // The push is along negative x at the stopper position (taken to world space), scaled by
        // 1000: a luck of 0.5 gives a force of -500.
        thisRgbd.AddForceAtPosition (Vector3.right * luck * -1000.0f, transform.TransformPoint (forcePos));

        // The delay gives physics time to turn the push into angular velocity. Without it,
        // LateUpdate would read the initial rest as the end of the spin.
        Invoke ("SetIsSpinning", 0.5f);
    }
    void SetIsSpinning ()
    {
        isSpinning = true;
    }

    void LateUpdate ()
    {
        if (!isSpinning) { return; }

        // While spinning, the wheel's local position is reset every frame, so only its rotation
        // changes.
        regularRouletteTrf.localPosition = origPos;

        // A squared angular speed below 0.01 is under 0.1 rad/s. Clearing isSpinning makes this
        // branch fire once per spin.
        if (thisRgbd.angularVelocity.sqrMagnitude < 0.01f)
        {
            isSpinning = false;
            Invoke ("EndOfSpin", 1.5f);
        }
    }

    void EndOfSpin ()
    {
        // The ends event fires first so RoulettePrizes can copy the stopper names into the manager
        // before CalculatePrize reads them 0.25 s later.
        EventManager.CallRouletteEnds ();
        Invoke ("CallToCalculatePrizes", 0.25f);
    }

    void CallToCalculatePrizes ()
    {
        // The body stays frozen from here until the next Spin.
        thisRgbd.isKinematic = true;
        regularRouletteTrf.localPosition = origPos;
        transform.root.GetComponent<RouletteManager>().CalculatePrize ();
    }
}
