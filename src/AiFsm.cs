/*
 * Drives one AI character with a pluggable state machine. Each frame, Update asks the current
 * State asset for the next state and runs StateSetup only when the returned state differs. The
 * per-AI data the states need lives here because State assets hold none of it: agent, player,
 * waypoints, target and timers. CanSeePlayer is the shared vision test, and it also records where
 * the player was last seen, which the chase state follows. Death is handled here once hp reaches
 * zero.
 */
using UnityEngine;
using UnityEngine.AI;

public class AiFsm : MonoBehaviour, IHasSpeed
{
    public State state;

    public Transform eyes;
    public float fov;
    public float maxDistance;
    public State defaultWalkingState;
    public State defaultWaitingState;
    public State defaultChaseState;

    public int hp;
    public bool invincible;

    /// <summary>
    /// Holds the speed the current state asked for. SetSpeed changes only the agent's live speed,
    /// so effects such as LaundryHazard can slow the agent and later restore this value.
    /// </summary>
    private float baseSpeed;

    [HideInInspector] public float lastShot;
    [HideInInspector] public Transform waypoints;
    [HideInInspector] public Transform fuckupables;
    [HideInInspector] public NavMeshAgent agent;
    [HideInInspector] public float timeInState;
    [HideInInspector] public int waitTime;
    [HideInInspector] public GameObject player;
    [HideInInspector] public Vector3 lastKnownPosition;
    [HideInInspector] public float lastKnownRotation;
    [HideInInspector] public Fuckupable toBeFuckedUp;
    [HideInInspector] public bool dontUpdate;
    [HideInInspector] public Animator anim;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        // Requires scene objects named "PlayerContainer", "Waypoints" and "Fuckupables"; the
        // player is the container's first child.
        player = GameObject.Find("PlayerContainer").transform.GetChild(0).gameObject;
        waypoints = GameObject.Find("Waypoints").transform;
        fuckupables = GameObject.Find("Fuckupables").transform;
        // This runs before anim is fetched below, so a setup run from here sees anim unset.
        state.StateSetup(this);
        anim = GetComponentInChildren<Animator>();
    }
		
	void Update ()
    {
        timeInState += Time.deltaTime;
        if (anim != null) anim.SetFloat("animWalkSpeed", agent.velocity.magnitude * 0.75f);
        // Transitions are skipped while dontUpdate is set, unless the AI is dying, so a dead AI
        // still changes state.
        if (!dontUpdate || (!invincible && hp <= 0))
        {
            State retState = state.GetNextState(this);
            if (state != retState)
            {
                state = retState;
                timeInState = 0;
                state.StateSetup(this);
            }
        }

        // This runs once: hp is set to -1 right after, and Damager lowers hp only while it is
        // above zero, so hp cannot land on 0 again. The object is removed five seconds later,
        // which leaves time for the second AudioSource and the death animation.
        if (!invincible && hp == 0)
        {
            SetBaseSpeed(0);
            hp = -1;
            Destroy(gameObject, 5);
            if (anim != null)
            {
                GetComponents<AudioSource>()[1].Play();
                anim.SetTrigger("animDie");
            }
        }
	}

    public void SetBaseSpeed(float speed)
    {
        agent.speed = speed;
        baseSpeed = speed;
    }

    public float GetBaseSpeed() { return baseSpeed; }
    public float GetSpeed() { return agent.speed; }
    public void SetSpeed(float speed) { agent.speed = speed; }

    public bool CanSeePlayer()
    {
        bool canSee = false;

        RaycastHit hit;
        Vector3 toTarget = player.transform.position - eyes.position;
        // Example: with fov 90, the player must be within 45 degrees of eyes.forward, and the ray
        // must then reach the player's parent object within maxDistance with nothing in between.
        if (Vector3.Angle(toTarget, eyes.forward) < fov / 2f)
        {
            if (Physics.Raycast(eyes.position, toTarget, out hit, maxDistance))
            {
                if (hit.collider.gameObject == player.transform.parent.gameObject)
                {
                    canSee = true;
                    lastKnownPosition = player.transform.position;
                    lastKnownRotation = player.transform.eulerAngles.y - 90;
                }
            }
        }

        Debug.DrawRay(eyes.transform.position, eyes.forward.normalized * maxDistance, canSee ? Color.red : Color.green);
        Debug.DrawRay(eyes.transform.position, eyes.rotation * Quaternion.AngleAxis(fov / 2f, Vector3.up) * Vector3.forward.normalized * maxDistance, canSee ? Color.red : Color.green);
        Debug.DrawRay(eyes.transform.position, eyes.rotation * Quaternion.AngleAxis(360 - (fov / 2f), Vector3.up) * Vector3.forward.normalized * maxDistance, canSee ? Color.red : Color.green);

        return canSee;
    }
}
