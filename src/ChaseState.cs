/*
 * Chase behaviour: the agent heads for the player's last seen position and shoots a projectile
 * whenever the player is visible and the cooldown has passed.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/ChaseState")]
public class ChaseState : State
{
    public float speed;
    public GameObject projectile;
    public float frequency;
    public float force;
    public float aimFactor;

    public override void StateSetup(AiFsm ai)
    {
        ai.agent.isStopped = false;
        ai.SetBaseSpeed(speed);
        ai.agent.SetDestination(ai.player.transform.position);
    }

    public override State GetNextState(AiFsm ai)
    {
        bool canSee = ai.CanSeePlayer();

        // frequency is the minimum number of seconds between shots, measured against the per-AI
        // lastShot time.
        if (canSee && Time.time >= ai.lastShot + frequency)
        {
            ai.lastShot = Time.time;
            Vector3 chaseAtCrouched = ai.player.transform.position;
            // Aims at a fixed world height of 1 rather than at the player's pivot height.
            chaseAtCrouched.y = 1;
            Vector3 aim = (chaseAtCrouched - ai.eyes.transform.position).normalized;
            // aimFactor blends eyes.forward toward the true aim: 0 shoots straight ahead, 1 shoots
            // right at the player and 0.5 halfway between.
            Vector3 slightlyOffAim = Vector3.Lerp(ai.eyes.forward, aim, aimFactor);
            GameObject newProjectile = Instantiate(projectile, ai.eyes.transform.position, Quaternion.LookRotation(slightlyOffAim));
            // VelocityChange adds a velocity of force units per second, regardless of the
            // projectile's mass.
            newProjectile.GetComponentInChildren<Rigidbody>().AddForce(slightlyOffAim.
                normalized * force, ForceMode.VelocityChange);
            Destroy(newProjectile, 5);
            ai.anim.SetTrigger("animAttack");
        }
        else
        {
            ai.anim.ResetTrigger("animAttack");
        }

        // The path is recomputed only when the last known position has moved more than 0.1 from
        // the current destination.
        if ((ai.lastKnownPosition - ai.agent.destination).magnitude > 0.1)
        {
            ai.agent.SetDestination(ai.lastKnownPosition);
        }

        // Once the AI reaches where the player was last seen, it goes back to walking. Arrival
        // counts only once the path is computed, since remainingDistance is not reliable while the
        // path is pending.
        if (ai.agent.remainingDistance < 0.1 && !ai.agent.pathPending)
        {
            return ai.defaultWalkingState;
        }
        else
        {
            return this;
        }
    }
}
