/*
 * Controls one playing piece that is flicked by dragging. On this side's turn, OnMouseDrag
 * measures the drag against the helperBegin object and turns its length into a capped power and a
 * direction. It also calls manageArrowTransform, which draws the arrow and circle preview.
 * OnMouseUp applies an impulse opposite the drag, scaled by team power, and starts
 * GlobalGameManager's post-shot coroutine. The static canShoot flag is shared by every piece, so
 * one shot blocks all of them until it is set true again. Entering a goal trigger pushes the piece
 * back out after half a second.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PlayerControllerMulti : NetworkBehaviour
{
    /// <summary>
    /// Starting value for shootTime, which OnMouseUp replaces with Time.time at each shot.
    /// </summary>
    int timeAllowedToShoot = 10000;

    /// ParticleSystem spawned on the player's forward
    [Header("Trail FX")]
    public GameObject trailFX;
    
    public AudioSource capNoise;
    public AudioClip _clip;


    internal int unitIndex;
    public GameObject selectionCircle;
    GameObject helperBegin;
    GameObject helperEnd;
    GameObject arrowPlane;
    GameObject shootCircle;
    GameObject gameController;
    float currentDistance;
    float safeDistance;
    float pwr;
    Vector3 shootDirectionVector;
    /// <summary>
    /// Static, so a single value covers every piece; each piece's Awake sets it back to true.
    /// </summary>
    public static bool canShoot;
    internal float shootTime;
    bool canChangeFormation;
    bool isComingOutOfGoal;
    TeamsGroup selectedTG;
    int currentTeamGroupSelected;
    NextMatchData nmd;
    ///
    /// Check if ball is hit by the player
    /// 
    RaycastHit hitInfo;
    Ray ray;

    
    /// <summary>
    /// Finds the shared helper objects by tag, so each tagged object must exist in the scene before
    /// the pieces wake. The arrow and circle start hidden.
    /// </summary>
    void Awake()
    {
        nmd = FilesOperations.ReadNextMatchData();
        helperBegin = GameObject.FindGameObjectWithTag("mouseHelperBegin");
        helperEnd = GameObject.FindGameObjectWithTag("mouseHelperEnd");
        arrowPlane = GameObject.FindGameObjectWithTag("helperArrow");
        gameController = GameObject.FindGameObjectWithTag("GameController");
        shootCircle = GameObject.FindGameObjectWithTag("shootCircle");
        pwr = 0.1f;
        currentDistance = 0.0f;
        shootDirectionVector = new Vector3(0.0f, 0.0f, 0.0f);
        canShoot = true;
        shootTime = timeAllowedToShoot;
        arrowPlane.GetComponent<Renderer>().enabled = false;
        shootCircle.GetComponent<Renderer>().enabled = false;
    }

    private void Start()
    {
        // Second side only: when both players use the same team group and the same team, its
        // pieces are tinted grey to tell them apart; with the same group but different teams they
        // stay white.
        if(this.tag == "Player_2")
        {
            if(GlobalGameManager.p1Tgp != GlobalGameManager.p2Tgp)
                return;

            if(GlobalGameManager.p1TeamIndex == GlobalGameManager.p2TeamIndex)
                this.GetComponent<Renderer>().material.SetColor("_Color", new Color(0.68f, 0.68f, 0.68f));
            else
                this.GetComponent<Renderer>().material.SetColor("_Color", Color.white);

        }
    }

    private void Update ()
    {
        // The selection ring shows on the pieces of whichever side has the turn, and hides on all
        // pieces once a goal has happened.
        if (GlobalGameManager.playersTurn && (gameObject.tag == "Player") && !GlobalGameManager.goalHappened)
            selectionCircle.GetComponent<Renderer>().enabled = true;
        else if(GlobalGameManager.opponentsTurn && (gameObject.tag == "Player_2") && !GlobalGameManager.goalHappened)
            selectionCircle.GetComponent<Renderer>().enabled = true;
        else
            selectionCircle.GetComponent<Renderer>().enabled = false;

        
    }

    private void OnMouseDrag()
    {
        // Only the local player's pieces react to dragging.
        if (!isLocalPlayer)
            return;

        if (!canShoot)
            return;

        if ((GlobalGameManager.playersTurn && (gameObject.tag == "Player"))
             || (GlobalGameManager.opponentsTurn && (gameObject.tag == "Player_2")))
        {
            currentDistance = Vector3.Distance(helperBegin.transform.position, transform.position);

            /* if distance exceed maxDistance, is needed a variable to keep that limit check*/
            if (currentDistance <= GlobalGameManager.maxDistance)
                safeDistance = currentDistance;
            else
                safeDistance = GlobalGameManager.maxDistance;

            // With a maxDistance of 3, a drag of 5 is clamped to 3 and gives a power of 36, while
            // a drag of 2 gives 24.
            pwr = Mathf.Abs(safeDistance) * 12;

            manageArrowTransform();
            
            Vector3 directionVector = helperBegin.transform.position - transform.position;
            float magDirectionVector = directionVector.magnitude;
            Vector3 normalizedDirectionVector = directionVector / magDirectionVector;

            // helperEnd mirrors helperBegin through the piece at the full, unclamped distance,
            // pinned at z -0.5.
            helperEnd.transform.position = transform.position + normalizedDirectionVector * currentDistance * -1;
            helperEnd.transform.position = new Vector3(helperEnd.transform.position.x, helperEnd.transform.position.y, -0.5f);

            /* Green Line has be yellow now*/
            Debug.DrawLine(transform.position, helperBegin.transform.position, Color.red);
            Debug.DrawLine(transform.position, arrowPlane.transform.position, Color.blue);
            Debug.DrawLine(transform.position, 2 * transform.position - helperBegin.transform.position, Color.yellow);

            // Points from the piece toward the drag point; OnMouseUp negates it, so the shot goes
            // away from where the pointer was pulled.
            shootDirectionVector = Vector3.Normalize(helperBegin.transform.position - transform.position);
        }
    }
    /// <summary>
    /// Sweep test -> cast test.
    /// </summary>
    void sweepTest()
    {
        // Logs the first hit a Rigidbody sweep finds within 15 units toward helperEnd.
        RaycastHit hit;
        if (GetComponent<Rigidbody>().SweepTest(
         (helperEnd.transform.position - transform.position).normalized, out hit, 15))
        {
            print("if hit ??? : " + hit.distance + " - " + hit.transform.gameObject.name);
        }
    }

    void CastRay()
    {
        // Casts toward helperEnd over the current drag distance and only draws debug lines for the
        // hit point, its reflection and its normal.
        ray = new Ray(transform.position, (helperEnd.transform.position - transform.position).normalized);
        if (Physics.Raycast(ray, out hitInfo, currentDistance))
        {
            GameObject hittedObj = hitInfo.transform.gameObject;

            Debug.DrawLine(ray.origin, hitInfo.point, Color.cyan);

            Vector3 reflection = Vector3.Reflect(hitInfo.point - ray.origin, hitInfo.normal);
            Debug.DrawRay(hitInfo.point, reflection, Color.gray, 0.2f);
            Debug.DrawRay(hitInfo.transform.position, reflection * -1, Color.white, 0.2f);
            Debug.DrawRay(hitInfo.transform.position, hitInfo.normal * -3, Color.red, 0.2f);
            
        }
        
    }

    void manageArrowTransform()
    {
        arrowPlane.GetComponent<Renderer>().enabled = true;
        shootCircle.GetComponent<Renderer>().enabled = true;


        /* if distance exceed maxDistance, is needed a variable to keep that limit check*/
        if (currentDistance <= GlobalGameManager.maxDistance)
        {
            // Within maxDistance, the arrow sits at the drag point mirrored through the piece.
            // Beyond it, the arrow stops at maxDistance along the same opposite direction, at z
            // -1.5.
            arrowPlane.transform.position = new Vector3(2 * transform.position.x - helperBegin.transform.position.x,
                     2 * transform.position.y - helperBegin.transform.position.y,-1.5f);
        }
        else 
        {
            /*Keep normalized vector from before*/
            Vector3 directionVector = helperBegin.transform.position - transform.position;
            float magDirectionVector = directionVector.magnitude;
            Vector3 normalizedDirectionVector = directionVector / magDirectionVector;

            /*Calculate last position to start drawing*/
            arrowPlane.transform.position = transform.position + normalizedDirectionVector * GlobalGameManager.maxDistance * -1;
            /* Add offset to keep the arrow topless*/
            arrowPlane.transform.position = new Vector3(arrowPlane.transform.position.x, arrowPlane.transform.position.y, -1.5f);
        }

        shootCircle.transform.position = transform.position + new Vector3 (0.0f, 0.0f, 0.05f);

        Vector3 vDirection = helperBegin.transform.position - transform.position;
        float vAngle;

        // Vector3.Angle is unsigned, so the test against forward chooses the sign of the rotation
        // about z.
        if (Vector3.Angle(vDirection, transform.forward) > 90)
        { 
            vAngle = Vector3.Angle(vDirection, transform.right);
        }
        else
        {
            vAngle = Vector3.Angle(vDirection, transform.right) * -1;
        }

        arrowPlane.transform.eulerAngles = new Vector3(0, 0, vAngle);

        /* Log scale*/
        float i = Mathf.Log(1f + safeDistance / 2, 2) * 2.2f;
        float j = Mathf.Log(1f + safeDistance / 2, 2) * 2.2f;

        /* real Scale*/
        arrowPlane.transform.localScale = new Vector3(1f + i, 1f + j, 0.001f);
        shootCircle.transform.localScale = new Vector3(1f + (i * 3), 1f + (j * 3), 0.001f);
    }
    
    private void OnMouseUp()
    {
        if(trailFX)
        {
            // The trail is switched on at every release, including releases that are then
            // cancelled below.
            trailFX.SetActive(true);
        }

        // Releasing over a piece of the side not in turn only hides the preview.
        if ((GlobalGameManager.playersTurn && (gameObject.tag == "Player_2"))
             || (GlobalGameManager.opponentsTurn && (gameObject.tag == "Player")))
        {
            /// If I hit another player with the mouse
            
            arrowPlane.GetComponent<Renderer>().enabled = false;
            shootCircle.GetComponent<Renderer>().enabled = false;
            
            return;
        }

        if (currentDistance < 0.75f) //if no movement, just cancel, don't charge time for opponent to move
        {
            /// Hides the arrow and prevents the piece from moving if there was no dragging.
            arrowPlane.GetComponent<Renderer>().enabled = false;
            shootCircle.GetComponent<Renderer>().enabled = false;
            
            return;
        }

        if (!canShoot)
            return;

        // canShoot is cleared before the force is applied, so a further release cannot fire until
        // it is reset.
        canShoot = false;
        shootTime = Time.time;
        arrowPlane.GetComponent<Renderer>().enabled = false;
        shootCircle.GetComponent<Renderer>().enabled = false;

        
        Vector3 forceApplied = shootDirectionVector * pwr * -1;

        // The piece's own team power scales the force, e.g. a power of 25 gives ×1.5.
        forceApplied = forceApplied * (1 + (gameObject.tag == "Player_2" ? GlobalGameManager.p2TeamPower : GlobalGameManager.p1TeamPower) / 50.0f);

        // Strong shots are damped: a force of 50 becomes 42.5 and 40 becomes 34, while 39 is kept.
        if(forceApplied.magnitude >= 40)
        {
            forceApplied = forceApplied * 0.85f;
        }

        GetComponent<Rigidbody>().AddForce(forceApplied, ForceMode.Impulse);

        capNoise.clip = _clip;
        // The clip is assigned each time but only started when nothing is playing, so overlapping
        // shots do not restart it.
        if (!capNoise.isPlaying)
        {
            capNoise.Play();
        }

        ///
        /// Call GlobalGameManager.cs  -> ManagePostShoot 
        /// 
        /// gameObject.tag must be different  from "Player_2", otherwise is "Player" for Versus
        /// 
        if(this.nmd.gameMode == 0 || this.nmd.gameMode == 3 || this.nmd.gameMode == 4)
            StartCoroutine(gameController.GetComponent<GlobalGameManager>().ManagePostShoot("Player"));
        else if(this.nmd.gameMode == 1 || this.nmd.gameMode == 2)
            StartCoroutine(gameController.GetComponent<GlobalGameManager>().ManagePostShoot(gameObject.tag));
        return;
    }

    /// <summary>
    /// Only the first goal-trigger entry schedules anything. The flag is cleared by OutOfHere and
    /// OutOfPlayer2Goal, and at once when the trigger is not a goal.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (isComingOutOfGoal)
            return;

        isComingOutOfGoal = true;

        switch (other.gameObject.tag)
        {
            case "opponentGoalTrigger":
                Invoke("OutOfPlayer2Goal", 0.5f);
                break;
            case "playerGoalTrigger":
                Invoke("OutOfHere", 0.5f);
                break;
            default:
                isComingOutOfGoal = false;
                break;
        }
    }


    void OutOfHere()
    {
        // The sign of isHome sets the push direction along x; the force uses the default Force
        // mode, so it is applied over a physics step.
        GetComponent<Rigidbody>().AddForce(Vector3.right * 750f * GlobalGameManager.isHome);
        isComingOutOfGoal = false;
    }

    void OutOfPlayer2Goal()
    {
        // Same push as OutOfHere in the opposite direction, after which goal triggers are handled
        // again.
        GetComponent<Rigidbody>().AddForce(Vector3.right * -750f * GlobalGameManager.isHome);
        isComingOutOfGoal = false;
    }

    void UNetVersion()
    {}

    /// <summary>
    /// Returning false reports that no data was written, so this behaviour adds nothing to network
    /// updates.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool isHere = false;
        return isHere;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {}
}
