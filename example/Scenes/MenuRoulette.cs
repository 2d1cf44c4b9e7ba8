using System;
using UnityEngine;
using UnityEngine.UI;
using static PitchBuilder;

/// <summary>
/// The menu scene's roulette: the wheel (RouletteManager at its root, Roulette on its body with
/// eight prize labels and the stoppers Tope_0..Tope_7, RoulettePrizes on the left and right
/// pointers, RouletteLights, RouletteSounds), the roulette panel (rouletteLocker, with the spin,
/// ticket video and ticket purchase), and the free-ticket clock of FreeRouletteTickets.
/// </summary>
public static class MenuRoulette
{
    const float Rim = 2f;   // radius of the stoppers' ring

    public static void Build(GameObject menuManager)
    {
        MainMenuManager mm = menuManager.GetComponent<MainMenuManager>();
        FreeRouletteTickets free = menuManager.GetComponent<FreeRouletteTickets>();
        RoulettePurchasesManager purchases = menuManager.GetComponent<RoulettePurchasesManager>();

        // The panel: a full-screen button that closes it once the wheel is still.
        GameObject locker = Btn("rouletteLocker", null).gameObject;
        mm.rouletteLocker = locker;
        purchases.rouletteLocker = locker;
        mm.btnSpin = Btn("btnSpin", locker);
        mm.btnTicketVideoReward = Btn("btnTicketVideoReward", locker);
        free.ticketsLeftLabel = Host.Add<Text>("ticketsLeftLabel", locker);

        // Shown by RoulettePurchasesManager while no ticket is left.
        purchases.roulettePurchasesLocker = Host.Obj("roulettePurchasesLocker", locker);
        purchases.btnPurchaseTickets = Btn("btnPurchaseTickets", purchases.roulettePurchasesLocker);
        purchases.ticketsPriceLabel = Host.Add<Text>("ticketsPriceLabel", purchases.roulettePurchasesLocker);
        purchases.ticketsAmount = 5;
        purchases.ticketsPrice = 25;
        locker.SetActive(false);

        // The menu's roulette button shows the tickets and, while it runs, the free ticket's wait.
        free.btnRoulette = mm.btnRoulette;
        free.playerTicketsLabel = Host.Add<Text>("playerTicketsLabel", mm.btnRoulette.gameObject);
        free.waitTimeGroup = Host.Obj("waitTimeGroup", mm.btnRoulette.gameObject);
        free.waitTimeLabel = Host.Add<Text>("waitTimeLabel", free.waitTimeGroup);
        free.waitTimeGroup.SetActive(false);
        ClockManager clock = Host.Add<ClockManager>("FreeTicketClock");
        clock.totalTime = TimeSpan.FromHours(24);
        free.clock = clock;

        BuildWheel(mm);
    }

    /// <summary>
    /// The wheel turns about z at the origin. Stopper Tope_i sits on the rim at 67.5 - 45 i
    /// degrees, and prize label i in the sector just behind it (clockwise), so when the wheel
    /// turns anticlockwise (Roulette pushes Tope_0 along -x) and stops, the last stopper that
    /// passed the left pointer has its own prize under that pointer.
    /// </summary>
    static void BuildWheel(MainMenuManager mm)
    {
        GameObject root = Host.Obj("RouletteWheel");
        root.AddComponent<RouletteManager>();

        GameObject wheel = Host.Obj("Wheel", root);
        Rigidbody body = wheel.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        body.angularDrag = 1f;
        body.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        wheel.AddComponent<SphereCollider>().radius = Rim;
        Roulette roulette = wheel.AddComponent<Roulette>();
        roulette.regularRouletteTrf = wheel.transform;

        for (int i = 0; i < 8; i++)
        {
            float stopAngle = (67.5f - 45f * i) * Mathf.Deg2Rad;
            float prizeAngle = stopAngle - 22.5f * Mathf.Deg2Rad;
            GameObject label = Host.Obj("Prize_" + i, wheel);
            label.AddComponent<TextMesh>();
            label.transform.localPosition = new Vector3(Mathf.Cos(prizeAngle), Mathf.Sin(prizeAngle), 0f) * (Rim * 0.7f);
            GameObject stopper = Host.Obj("Tope_" + i, wheel);
            stopper.AddComponent<SphereCollider>().radius = 0.02f;
            stopper.transform.localPosition = new Vector3(Mathf.Cos(stopAngle), Mathf.Sin(stopAngle), 0f) * Rim;
        }

        RoulettePrizes left = Pointer("PointerLeft", root, -Rim);
        left.isLeft = true;
        Pointer("PointerRight", root, Rim).isLeft = false;

        // The ticking follows the stoppers passing the left pointer.
        left.gameObject.AddComponent<AudioSource>();
        mm.rouletteSoundsObject = left.gameObject.AddComponent<RouletteSounds>();

        RouletteLights lights = Host.Add<RouletteLights>("RouletteLights", root);
        lights.onLightsGroup = Host.Obj("OnLights", lights.gameObject);
        lights.offLightsGroup = Host.Obj("OffLights", lights.gameObject);
        for (int i = 0; i < 8; i++)
        {
            Host.Add<SpriteRenderer>("OnLight_" + i, lights.onLightsGroup);
            Host.Add<SpriteRenderer>("OffLight_" + i, lights.offLightsGroup);
        }
    }

    /// A pointer beside the rim at x: a thin trigger just past the wheel's horizontal line (the stoppers
    /// go down on the left and up on the right), so a stopper counts once it has crossed it.
    static RoulettePrizes Pointer(string name, GameObject root, float x)
    {
        GameObject p = Host.Obj(name, root);
        p.transform.localPosition = new Vector3(x, x < 0f ? -0.03f : 0.03f, 0f);
        BoxCollider trigger = p.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(0.3f, 0.02f, 1f);
        return p.AddComponent<RoulettePrizes>();
    }
}
