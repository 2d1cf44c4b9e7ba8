/*
 * Lays out one match on a single z plane from the constants below, then hangs the match's UI off
 * the GameController object. Build places the camera, the floor collider, the walls and goal
 * triggers, the ball, the helpers, the referee and its paths, the benches and the pieces. It then
 * hands the referee, the goal basket and the stadium object to MatchUI, which stores them on
 * GlobalGameManager. The penalties flag changes the plane's z, drops the left goal trigger and the
 * second player's pieces, moves the basket right and adds PenaltyController. Piece, Body, Wall,
 * Bench, Path and Receiver are the small builders these steps share.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The match scenes' shared part (2.0_Game-c# and 2.0_Penalty-c#): the pitch in the x-y plane
/// seen by an orthographic camera looking along +z, its walls, both goals, five pieces a side,
/// the ball, the referee, the helpers and the object tagged GameController with the match's UI.
/// Only what the match's scripts look up is built; the other serialized references are left to
/// the engine's placeholders. Its Label, Btn, Bar and Money build the other scenes' UI too.
/// </summary>
public static class PitchBuilder
{
    /// <summary>
    /// All the geometry is measured from these constants. For example, the side lines sit at
    /// CenterY ± HalfWidth (y 5.7 and -7.3) and the goal posts at CenterY ± GoalHalfWidth (y 1.7
    /// and -3.3).
    /// </summary>
    public const float CenterY = -0.8f;      // the formations' centre line
    public const float HalfLength = 10.5f;   // goal line x
    public const float HalfWidth = 6.5f;     // side lines, from the centre line
    public const float GoalHalfWidth = 2.5f; // goal mouth, from the centre line
    public const float GoalDepth = 2.0f;
    /// <summary>
    /// Used both for the colliders and for placing pieces against lines, as in the penalty keeper's
    /// x of 10.5 - 0.6 = 9.9.
    /// </summary>
    public const float PieceRadius = 0.6f;
    public const float BallRadius = 0.35f;

    /// <summary>Builds the match scene; the penalty scene's pieces wait on their benches.</summary>
    public static void Build(bool penalties)
    {
        // Every object of the pitch shares this z, so the play happens in one x-y plane. In the
        // penalty scene it follows the ball's fixed kick spot, so the ball and everything else
        // line up.
        float z = penalties ? GlobalGameManager.penaltyKickBallPosition.z : -0.7f;

        // Camera
        GameObject camObject = Host.Obj("Main Camera", null, "MainCamera");
        // The camera sits 20 units in front of the plane, on the pitch's centre line. With an
        // identity rotation it looks along +z, so objects at larger z are farther away.
        camObject.transform.position = new Vector3(0f, CenterY, -20f);
        Camera cam = camObject.AddComponent<Camera>();
        cam.orthographic = true;
        camObject.AddComponent<CameraSize>().penaltiesSceneCamSize = 13.4f;
        camObject.AddComponent<DOTweenAnimation>().id = "ShakeCamera";

        // The pitch (the stadium's floor, behind the pieces' plane), walls and goals
        GameObject pitch = Host.Obj("Pitch");
        GameObject stadObject = Host.Obj("Stadium", pitch);
        // The floor sits 1.6 behind the pieces' plane. With a box 1 deep it spans z+1.1 to z+2.1,
        // clear of the sphere colliders at z, whose radius is at most 0.6.
        stadObject.transform.position = new Vector3(0f, CenterY, z + 1.6f);
        stadObject.AddComponent<MeshRenderer>();
        BoxCollider floor = stadObject.AddComponent<BoxCollider>();
        // The floor is 29 by 17: it reaches 4 beyond each goal line and 2 beyond each side line.
        floor.size = new Vector3(2f * HalfLength + 8f, 2f * HalfWidth + 4f, 1f);

        float top = CenterY + HalfWidth, bottom = CenterY - HalfWidth;
        float goalTop = CenterY + GoalHalfWidth, goalBottom = CenterY - GoalHalfWidth;
        // Top and bottom walls are 1 thick, with the inner face on the side line (5.7 + 0.5 = 6.2
        // for the top). At 29 long they reach past the goals' back walls at x ±13 and close the
        // corners; at 4 deep they span z-2 to z+2 around the plane.
        Wall("WallTop", pitch, new Vector3(0f, top + 0.5f, z), new Vector3(2f * HalfLength + 2f * GoalDepth + 4f, 1f, 4f));
        Wall("WallBottom", pitch, new Vector3(0f, bottom - 0.5f, z), new Vector3(2f * HalfLength + 2f * GoalDepth + 4f, 1f, 4f));
        foreach (int s in new[] { -1, 1 })
        {
            string side = s < 0 ? "Left" : "Right";
            float x = s * (HalfLength + 0.5f);
            // Each end wall runs from a side line to a goal post, with its inner face on the goal
            // line at x 10.5. The upper one is centred at (5.7 + 1.7) / 2 = 3.7 and the lower at
            // -5.3, both 4 high, which leaves the 5-wide mouth open.
            Wall("Wall" + side + "Up", pitch, new Vector3(x, (top + goalTop) / 2f, z), new Vector3(1f, top - goalTop, 4f));
            Wall("Wall" + side + "Down", pitch, new Vector3(x, (bottom + goalBottom) / 2f, z), new Vector3(1f, goalBottom - bottom, 4f));
            // The net's back wall sits at x ±13, so its inner face is at 12.5, the goal line plus
            // GoalDepth; at 7 high it overlaps the post walls. The post walls run 3 long, from x
            // 10 to 13, and their inner faces at y 1.7 and -3.3 keep the net 5 wide.
            Wall("Goal" + side + "Back", pitch, new Vector3(s * (HalfLength + GoalDepth + 0.5f), CenterY, z), new Vector3(1f, 2f * GoalHalfWidth + 2f, 4f));
            Wall("Goal" + side + "Up", pitch, new Vector3(s * (HalfLength + GoalDepth / 2f), goalTop + 0.5f, z), new Vector3(GoalDepth + 1f, 1f, 4f));
            Wall("Goal" + side + "Down", pitch, new Vector3(s * (HalfLength + GoalDepth / 2f), goalBottom - 0.5f, z), new Vector3(GoalDepth + 1f, 1f, 4f));

            // The ball counts as in once most of it is over the line. The home (left) goal is the
            // player's; the penalty scene uses the right one only.
            if (penalties && s < 0)
                continue;
            GameObject trigger = Host.Obj(s < 0 ? "PlayerGoal" : "OpponentGoal", pitch, s < 0 ? "playerGoalTrigger" : "opponentGoalTrigger");
            // The trigger fills the net from x 11 to the back wall's face at 12.5 (centre 11.75,
            // 1.5 long) and is 5 high, the mouth's width. A ball of radius 0.35 first touches it
            // with its centre at 10.65, when 0.5 of its 0.7 width is past the goal line at 10.5.
            trigger.transform.position = new Vector3(s * (HalfLength + 0.5f + (GoalDepth - 0.5f) / 2f), CenterY, z);
            BoxCollider tc = trigger.AddComponent<BoxCollider>();
            tc.isTrigger = true;
            tc.size = new Vector3(GoalDepth - 0.5f, 2f * GoalHalfWidth, 4f);
        }
        GameObject basket = Host.Obj("PlayerBasketCenter", pitch, "PlayerBasketCenter");
        // The basket is the middle of the net, 1 beyond the goal line, since the net spans 10.5 to
        // 12.5. In a match it is the player's own goal on the left; in the shoot-out it is the
        // only goal, on the right.
        basket.transform.position = penalties
            ? new Vector3(HalfLength + 1f, CenterY, z)
            : new Vector3(-(HalfLength + 1f), CenterY, z);

        // The ball
        GameObject ball = Host.Obj("Ball", null, "ball");
        // In the shoot-out the ball starts on the kick spot, whose z is the plane's z set above.
        ball.transform.position = penalties ? GlobalGameManager.penaltyKickBallPosition : new Vector3(0f, CenterY, z);
        // The ball is lighter and slides farther than a piece: mass 1 and drag 0.8, against 2 and
        // 1.2.
        Body(ball, BallRadius, 1f, 0.8f);
        ball.AddComponent<MeshRenderer>();
        ball.AddComponent<TrailRenderer>();
        ball.AddComponent<BallManager>();

        // Helpers the pieces and the AI look up
        Host.Obj("mouseHelperBegin", null, "mouseHelperBegin").AddComponent<MouseHelper>().transform.position = new Vector3(0f, CenterY, z);
        // Both mouse helpers start on the centre spot of the plane.
        Host.Obj("mouseHelperEnd", null, "mouseHelperEnd").transform.position = new Vector3(0f, CenterY, z);
        Host.Obj("helperArrow", null, "helperArrow").AddComponent<MeshRenderer>();
        Host.Obj("shootCircle", null, "shootCircle").AddComponent<MeshRenderer>();
        Host.Obj("playerAI", null, "playerAI").AddComponent<AudioSource>().gameObject.AddComponent<PlayerAI>();
        Host.Obj("opponentAI", null, "opponentAI").AddComponent<OpponentAI>();

        // The referee walks in from beyond the top wall along its paths
        GameObject refObject = Host.Obj("Referee");
        // The referee starts at y 8.7, 3 beyond the side line and 2 beyond the top wall's outer
        // face at 6.7, so it enters from off the pitch.
        refObject.transform.position = new Vector3(0f, top + 3f, z);
        refObject.AddComponent<AudioSource>();
        Referee referee = refObject.AddComponent<Referee>();
        // The walk in passes x -1 on the top line and stops at y 2.47. The walk back starts at
        // that same point, passes x +1 and ends where the referee started, so the two paths close
        // a loop. Each path returns its points in the order given.
        referee.toCenterPath = Path("refereeToCenterPath", new Vector3(0f, top + 3f, z), new Vector3(-1f, top, z), new Vector3(0f, 2.47f, z));
        referee.returnPath = Path("refereeReturnPath", new Vector3(0f, 2.47f, z), new Vector3(1f, top, z), new Vector3(0f, top + 3f, z));
        referee.whistleFx = Host.Obj("whistleFx", refObject);
        referee.whistleFx.SetActive(false);

        // Benches beside the pitch for the CPU's pieces sent off
        Transform benchLeft = Bench("offPositionsLeft", -1, z);
        // Bench places sit at y -9.8, 2 below the bottom wall, at x 3, 4.5, 6, 7.5 and 9 from the
        // centre, negated for the left bench.
        Transform benchRight = Bench("offPositionsRight", 1, z);

        // Pieces: five a side. The player's start on the home (left) half; the CPU's and player
        // two's on the other. In the penalty scene they wait on benches along the side lines.
        for (int i = 0; i < 5; i++)
        {
            // In a match the home pieces go to x -8, -6.5, -5, -3.5 and -2, alternating 2 below
            // and 2 above the centre line (y -2.8, 1.2, -2.8, …), and the away pieces mirror them
            // in x. In the shoot-out both rows run from x -8 to -1.6 in steps of 1.6, set 1.2
            // inside the bottom and top side lines (y -6.1 and 4.5).
            Vector3 home = penalties
                ? new Vector3(-8f + 1.6f * i, bottom + 1.2f, z)
                : new Vector3(-8f + 1.5f * i, CenterY + (i % 2 == 0 ? -2f : 2f), z);
            Vector3 away = penalties
                ? new Vector3(-8f + 1.6f * i, top - 1.2f, z)
                : new Vector3(-home.x, home.y, z);
            Piece<PlayerControllerMulti>("Player" + (i + 1), "Player", home);
            // Player-two pieces are built only for a match, at the same away positions as the
            // CPU's; the shoot-out gets none.
            if (!penalties)
                Piece<PlayerControllerMulti>("SecondPlayer" + (i + 1), "Player_2", away);
            // Every CPU piece shares the two bench parents built above. Its hit effect and foul
            // display are children of the piece, so they follow its transform.
            OpponentUnitController cpu = Piece<OpponentUnitController>("Opponent" + (i + 1), "Opponent", away);
            cpu.offPositionsLeft = benchLeft;
            cpu.offPositionsRight = benchRight;
            cpu.hitFx = Host.Obj("hitFx", cpu.gameObject);
            cpu.hitFx.AddComponent<ParticleSystem>();
            // The foul LEDs, shown only under the no-fouls rule.
            cpu.foulsParent = Host.Obj("foulsParent", cpu.gameObject);
            cpu.foulsParent.SetActive(false);
        }

        // The referee, basket and stadium are passed on rather than looked up again, so MatchUI
        // runs only after they exist.
        MatchUI(referee, basket, stadObject, penalties);
    }

    static void MatchUI(Referee referee, GameObject basket, GameObject stadObject, bool penalties)
    {
        GameObject gc = Host.Obj("GameController", null, "GameController");
        gc.AddComponent<AudioSource>();
        GlobalGameManager ggm = gc.AddComponent<GlobalGameManager>();
        ggm.referee = referee;
        ggm.playerBasket = basket;
        // Each sound list holds a single one-second clip named after its field.
        ggm.goalSfx = Clips("goalSfx");
        ggm.goalHappenedSfx = Clips("goalHappenedSfx");
        ggm.crowdChants = Clips("crowdChants");

        // The score display: names (beating for the side to move), goals (blinking), clock, bars
        ggm.displayGroup = Host.Obj("displayGroup", gc);
        ggm.displayGroup.AddComponent<DOTweenAnimation>();
        ggm.playerNameLabel = Label("playerNameLabel", ggm.displayGroup);
        ggm.playerNameLabel.gameObject.AddComponent<HeartBeatAnimationEffect>();
        ggm.opponentNameLabel = Label("opponentNameLabel", ggm.displayGroup);
        ggm.opponentNameLabel.gameObject.AddComponent<HeartBeatAnimationEffect>();
        ggm.playerGoalsLabel = Label("playerGoalsLabel", ggm.displayGroup);
        ggm.playerGoalsLabel.gameObject.AddComponent<DOTweenAnimation>();
        ggm.opponentGoalsLabel = Label("opponentGoalsLabel", ggm.displayGroup);
        ggm.opponentGoalsLabel.gameObject.AddComponent<DOTweenAnimation>();
        ggm.timeLabel = Label("timeLabel", ggm.displayGroup);
        ggm.playerFillBar = Host.Add<Slider>("playerFillBar", ggm.displayGroup);
        // Each fill image is a child of its slider, so deactivating a bar hides its fill too.
        ggm.playerFillImage = Host.Add<Image>("playerFillImage", ggm.playerFillBar.gameObject);
        ggm.opponentFillBar = Host.Add<Slider>("opponentFillBar", ggm.displayGroup);
        ggm.opponentFillImage = Host.Add<Image>("opponentFillImage", ggm.opponentFillBar.gameObject);
        ggm.btnChangeFormation = Btn("btnChangeFormation", ggm.displayGroup);
        ggm.btnPause = Btn("btnPause", ggm.displayGroup);

        // The shoot-out's tallies
        ggm.penaltiesDisplayGroup = Host.Obj("penaltiesDisplayGroup", gc);
        ggm.penaltiesDisplayGroup.AddComponent<DOTweenAnimation>();
        // The penalties group starts hidden in both scenes. In the shoot-out, PenaltyController's
        // tally labels are placed inside it at the end of this method.
        ggm.penaltiesDisplayGroup.SetActive(false);

        // Change-formation popup
        ggm.changeFormationGroup = Host.Obj("changeFormationGroup", gc);
        ggm.changeFormationImage = Host.Add<Image>("changeFormationImage", ggm.changeFormationGroup);
        ggm.changeFormationLabel = Label("changeFormationLabel", ggm.changeFormationGroup);
        ggm.btnLeftArrow = Btn("btnLeftArrow", ggm.changeFormationGroup);
        ggm.btnRightArrow = Btn("btnRightArrow", ggm.changeFormationGroup);
        ggm.btnApplyFormation = Btn("btnApplyFormation", ggm.changeFormationGroup);
        ggm.btnCloseFormationGroup = Btn("btnCloseFormationGroup", ggm.changeFormationGroup);
        ggm.changeFormationGroup.SetActive(false);

        // Result panel, with the extra-time video
        ggm.gameResultLocker = Host.Obj("gameResultLocker", gc);
        ggm.statusLabel = Label("statusLabel", ggm.gameResultLocker);
        ggm.winnerImage = Host.Add<Image>("winnerImage", ggm.gameResultLocker);
        ggm.btnMultiFunction = Btn("btnMultiFunction", ggm.gameResultLocker);
        ggm.btnMultiFunctionLabel = Label("btnMultiFunctionLabel", ggm.btnMultiFunction.gameObject);
        GameObject extraTime = Host.Obj("ExtraTime", ggm.gameResultLocker);
        extraTime.AddComponent<ExtraTime>();
        // The lambda reads Adman.instance only when the button is tapped, so Adman need not exist
        // while the scene is built.
        Btn("btnExtraTime", extraTime).onClick.AddListener(() => Adman.instance.ShowRewardedAd());

        // Pause panel and the quit alert
        ggm.pauseGroup = Host.Obj("pauseGroup", gc);
        ggm.pauseLabel = Label("pauseLabel", ggm.pauseGroup);
        ggm.btnMenu = Btn("btnMenu", ggm.pauseGroup);
        ggm.btnContinue = Btn("btnContinue", ggm.pauseGroup);
        ggm.pauseGroup.SetActive(false);
        ggm.loseAlertGroup = Host.Obj("loseAlertGroup", gc);
        ggm.btnConfirmMenu = Btn("btnConfirmMenu", ggm.loseAlertGroup);
        ggm.loseAlertGroup.SetActive(false);
        ggm.multiAlertGroup = Host.Obj("multiAlertGroup", gc);
        ggm.multiAlertLabel = Label("multiAlertLabel", ggm.multiAlertGroup);
        ggm.multiAlertGroup.SetActive(false);
        ggm.goalPlane = Host.Obj("goalPlane", gc);
        ggm.goalPlane.SetActive(false);

        // The intro panel
        MatchIntro intro = Host.Add<MatchIntro>("MatchIntro");
        intro.title = Label("title", intro.gameObject);
        intro.team1Data = Label("team1Data", intro.gameObject);
        intro.team2Data = Label("team2Data", intro.gameObject);

        // Effects, weather, cards, info ticker, stadium
        Host.Obj("FxManager").AddComponent<AudioSource>().gameObject.AddComponent<FxManager>();

        WeatherManager weather = Host.Add<WeatherManager>("WeatherManager");
        weather.weatherFxProbability = 30;
        GameObject rain = Host.Obj("Rain", weather.gameObject);
        // WeatherManager gets a list with the one rain system, and the rain object starts
        // inactive.
        weather.weatherFx = new System.Collections.Generic.List<ParticleSystem> { rain.AddComponent<ParticleSystem>() };
        rain.SetActive(false);

        RefereeCards cards = Host.Add<RefereeCards>("RefereeCards");
        cards.refCardLocker = Host.Obj("refCardLocker", cards.gameObject);
        cards.refCardImage = Host.Add<Image>("refCardImage", cards.refCardLocker);
        cards.refCardLocker.SetActive(false);

        InfoMessages info = Host.Add<InfoMessages>("InfoMessages");
        info.gameObject.AddComponent<DOTweenAnimation>().id = "InfoIn";
        info.gameObject.AddComponent<DOTweenAnimation>().id = "InfoOut";
        info.infoMessage = Label("infoMessage", info.gameObject);

        StadiumConfig stadium = Host.Add<StadiumConfig>("StadiumConfig");
        // stadObject is the same floor object Build made, so StadiumConfig acts on the scene's
        // floor itself, not on a new object.
        stadium.stadObject = stadObject;
        stadium.stadBackMaterials = new[] { new Material { name = "stadBack" } };
        stadium.stadBackRenderer = Host.Add<MeshRenderer>("stadBackRenderer", stadium.gameObject);

        Chat();

        // Only the shoot-out adds PenaltyController, and its tally labels go into the hidden
        // penalties group.
        if (penalties)
        {
            PenaltyController pc = Host.Add<PenaltyController>("PenaltyController");
            pc.playerTallyLabel = Label("playerTallyLabel", ggm.penaltiesDisplayGroup);
            pc.opponentTallyLabel = Label("opponentTallyLabel", ggm.penaltiesDisplayGroup);
            // The kicker stands behind the ball on its line, at ball x - 0.35 - 0.6 - 1.5 = ball x
            // - 2.45. That leaves a gap of 1.5 between the piece's edge and the ball.
            pc.kickerPosition = new Vector3(GlobalGameManager.penaltyKickBallPosition.x - BallRadius - PieceRadius - 1.5f, GlobalGameManager.penaltyKickBallPosition.y, GlobalGameManager.penaltyKickBallPosition.z);
            // The keeper's centre is 0.6 inside the goal line, at x 9.9, so its edge meets the
            // line; it stands on the centre line.
            pc.keeperPosition = new Vector3(HalfLength - PieceRadius, CenterY, GlobalGameManager.penaltyKickBallPosition.z);
            // At 1.9 from the centre line, adding the keeper's radius of 0.6 gives 2.5, so at that
            // distance the keeper's edge lines up with a post.
            pc.keeperRange = GoalHalfWidth - PieceRadius;
        }
    }

    /// <summary>The emoji chat: its open button, the picker with six faces and both receivers.</summary>
    static void Chat()
    {
        // The same array names the picker's buttons and both receivers' face objects, in the same
        // order, so index i means the same face in every list.
        string[] faces = { "Happy", "Laugh", "Cool", "Sad", "Angry", "Cry" };
        ChatManager chat = Host.Add<ChatManager>("ChatManager");
        chat.btnOpenChat = Btn("btnOpenChat", chat.gameObject);
        chat.chatLocker = Host.Obj("chatLocker", chat.gameObject);
        chat.chatLocker.AddComponent<Button>();
        GameObject picker = Host.Obj("chatPicker", chat.chatLocker);
        picker.AddComponent<DOTweenAnimation>();
        ChatSendMessage send = chat.chatLocker.AddComponent<ChatSendMessage>();
        send.emoticons = new System.Collections.Generic.List<Button>();
        for (int i = 0; i < faces.Length; i++)
        {
            Button face = Btn(faces[i], picker);
            // Faces are spaced 60 apart and centred on the picker: x -150, -90, -30, 30, 90, 150.
            face.transform.localPosition = new Vector3(-150f + 60f * i, 0f, 0f);
            send.emoticons.Add(face);
        }
        send.tSelector = Host.Obj("tSelector", picker);
        send.tSelector.AddComponent<DOTweenAnimation>();
        // One receiver is for the local player and one for the AI; each gets its own panel of six
        // face objects.
        chat.mPlayerReceiver = Receiver("mPlayerReceiver", chat.gameObject, faces);
        chat.mAIReceiver = Receiver("mAIReceiver", chat.gameObject, faces);
    }

    static ChatReceiver Receiver(string name, GameObject parent, string[] faces)
    {
        GameObject r = Host.Obj(name, parent);
        GameObject panel = Host.Obj(name + "Panel", r);
        ChatReceiver receiver = r.AddComponent<ChatReceiver>();
        receiver.emoticons = new System.Collections.Generic.List<GameObject>();
        foreach (string f in faces)
            receiver.emoticons.Add(Host.Obj(f, panel));
        // Only the panel is deactivated, so the ChatReceiver on its parent stays active while the
        // faces are hidden.
        panel.SetActive(false);
        return receiver;
    }

    /// <summary>
    /// Components go on in a fixed order: body, renderer, sound, selection circle, then the unit
    /// script, whose fields are set after it is added. Only the two unit types get the circle and
    /// the sound; any other T gets neither.
    /// </summary>
    static T Piece<T>(string name, string tag, Vector3 position) where T : Component
    {
        GameObject p = Host.Obj(name, null, tag);
        p.transform.position = position;
        Body(p, PieceRadius, 2f, 1.2f);
        p.AddComponent<MeshRenderer>();
        AudioSource noise = p.AddComponent<AudioSource>();
        GameObject circle = Host.Obj("selectionCircle", p);
        circle.AddComponent<MeshRenderer>();
        T unit = p.AddComponent<T>();
        if (unit is PlayerControllerMulti player)
        {
            player.selectionCircle = circle;
            player.capNoise = noise;
        }
        else if (unit is OpponentUnitController cpu)
        {
            cpu.selectionCircle = circle;
            cpu.capNoise = noise;
        }
        return unit;
    }

    static void Body(GameObject g, float radius, float mass, float drag)
    {
        Rigidbody rb = g.AddComponent<Rigidbody>();
        rb.mass = mass;
        rb.drag = drag;
        // Gravity is off because the pitch stands in the x-y plane; the engine's default gravity
        // along -y would pull every body towards the bottom side line.
        rb.useGravity = false;
        g.AddComponent<SphereCollider>().radius = radius;
    }

    static void Wall(string name, GameObject parent, Vector3 position, Vector3 size)
    {
        GameObject w = Host.Obj(name, parent);
        w.transform.position = position;
        // Walls carry only a BoxCollider and no renderer, so they bound play without being drawn;
        // the position given is in world space.
        w.AddComponent<BoxCollider>().size = size;
    }

    /// <summary>Five bench places beside the pitch, on the given side, for pieces sent off.</summary>
    static Transform Bench(string name, int side, float z)
    {
        GameObject bench = Host.Obj(name);
        for (int i = 0; i < 5; i++)
            Host.Obj("Bench" + i, bench).transform.position = new Vector3(side * (3f + 1.5f * i), CenterY - HalfWidth - 2.5f, z);
        return bench.transform;
    }

    /// <summary>
    /// Makes one parent object named NAME with children NAME0, NAME1, … at the given points and
    /// returns their transforms in that order. With no points it returns an empty array.
    /// </summary>
    static Transform[] Path(string name, params Vector3[] points)
    {
        GameObject path = Host.Obj(name);
        Transform[] t = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            t[i] = Host.Obj(name + i, path).transform;
            t[i].position = points[i];
        }
        return t;
    }

    static AudioClip[] Clips(string name)
    {
        // Returns a one-element array holding a one-second clip named NAME.
        return new[] { new AudioClip { name = name, length = 1f } };
    }

    public static Text Label(string name, GameObject parent)
    {
        return Host.Add<Text>(name, parent);
    }

    /// <summary>MoneyManager with its coin labels; the change labels start hidden.</summary>
    public static void Money()
    {
        MoneyManager money = Host.Add<MoneyManager>("MoneyManager");
        money.currentScValueLabel = Label("currentScValueLabel", money.gameObject);
        money.currentHcValueLabel = Label("currentHcValueLabel", money.gameObject);
        money.deltaScValueLabel = Label("deltaScValueLabel", money.gameObject);
        money.deltaHcValueLabel = Label("deltaHcValueLabel", money.gameObject);
        // Only the current coin counts are visible until something activates the change labels.
        money.deltaScValueLabel.gameObject.SetActive(false);
        money.deltaHcValueLabel.gameObject.SetActive(false);
    }

    /// <summary>A button (with its image, as the engine's default button) named NAME.</summary>
    public static Button Btn(string name, GameObject parent)
    {
        GameObject b = Host.Obj(name, parent);
        b.AddComponent<Image>();
        return b.AddComponent<Button>();
    }

    /// <summary>A stats bar: ten Toggle children, each showing its pip through an Image.</summary>
    public static RectTransform Bar(string name, GameObject parent)
    {
        GameObject bar = Host.Obj(name, parent);
        for (int i = 0; i < 10; i++)
        {
            // Children are named NAME_0 to NAME_9. Each Toggle uses its NAME_i_Star image as its
            // graphic, so the toggle's isOn decides whether that pip is drawn.
            Toggle t = Host.Add<Toggle>(name + "_" + i, bar);
            t.graphic = Host.Add<Image>(name + "_" + i + "_Star", t.gameObject);
        }
        // The cast needs the object from Host.Obj to carry a RectTransform; a plain Transform
        // makes it throw InvalidCastException.
        return (RectTransform)bar.transform;
    }
}
