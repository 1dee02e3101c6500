/*
 * Walking state: the agent heads to a random waypoint and switches to chase on seeing the player,
 * or to waiting on arrival or after 20 seconds.
 */
using UnityEngine;

[CreateAssetMenu (menuName ="AI/PatrolState")]
public class PatrolState : State
{
    public float speed;
    System.Random rng = new System.Random();

    public override void StateSetup(AiFsm ai)
    {
        ai.agent.isStopped = false;
        ai.agent.SetDestination(ai.waypoints.GetChild(rng.Next(0, ai.waypoints.childCount)).position);
        ai.SetBaseSpeed(speed);
    }

    public override State GetNextState(AiFsm ai)
    {
        if (ai.defaultChaseState != null && ai.CanSeePlayer())
        {
            return ai.defaultChaseState;
        }

        // && binds tighter than ||, so the 20-second limit applies even while a path is pending.
        // The agent is stopped here, and the setups of the moving states restart it.
        if (ai.agent.remainingDistance <= ai.agent.stoppingDistance && !ai.agent.pathPending || ai.timeInState > 20)
        {
            ai.agent.isStopped = true;
            return ai.defaultWaitingState;
        }
        else
        {
            return this;
        }
    }
}
