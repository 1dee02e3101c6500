/*
 * Idle state that lasts a random whole number of seconds and switches to chase on sight; when the
 * time is up, it moves to either fuckupState or walking.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/WaitState")]
public class WaitState : State
{
    public FuckupState fuckupState;
    public float fuckupChance;
    public int minWait;
    public int maxWait;

    public override void StateSetup(AiFsm ai)
    {
        // The upper bound is exclusive: min 2 and max 5 give 2, 3 or 4 seconds.
        ai.waitTime = new System.Random().Next(minWait, maxWait);
    }

    public override State GetNextState(AiFsm ai)
    {
        if (ai.defaultChaseState != null && ai.CanSeePlayer())
        {
            return ai.defaultChaseState;
        }

        if (ai.timeInState > ai.waitTime)
        {
            // Example: fuckupChance 0.3 chooses fuckupState about 30% of the time.
            return Random.value < fuckupChance ? fuckupState : ai.defaultWalkingState;
        }
        else
        {
            return this;
        }
    }
}
