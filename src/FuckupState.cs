/*
 * AI state in which the agent walks to a randomly chosen Fuckupable, works there for its workTime,
 * and then calls Activate on it before returning to walking. The target is picked at setup from a
 * list weighted by likelinessFactor. It is marked inUse so that a lockable target is not picked by
 * a second AI. The per-AI lastShot field is reused here as the work countdown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "AI/FuckupState")]
public class FuckupState : State
{
    public float speed;
    /// <summary>
    /// One generator per state asset, shared by every AI that references it.
    /// </summary>
    System.Random rng = new System.Random();

    public override void StateSetup(AiFsm ai)
    {
        // -99 marks that the work countdown has not started yet.
        ai.lastShot = -99;
        ai.agent.isStopped = false;
        ai.SetBaseSpeed(speed);
        List<Fuckupable> suitable = new List<Fuckupable>();
        for (int i = 0; i < ai.fuckupables.childCount; i++)
        {
            Fuckupable fuckupable = ai.fuckupables.GetChild(i).GetComponent<Fuckupable>();
            bool isInUse = fuckupable.lockable && fuckupable.inUse;
            // Example: A with likelinessFactor 3 and B with 1 give the list A, A, A, B, so A is
            // picked three times out of four; a factor of 0 leaves a target out.
            if (!isInUse && !fuckupable.internalLock && fuckupable.minDifficulty <= ai.player.GetComponentInParent<PlayerController>().GetDifficulty())
            {
                for (int j = 0; j < fuckupable.likelinessFactor; j++)
                {
                    suitable.Add(fuckupable);
                }
            }
        }

        if (suitable.Count != 0)
        {
            ai.toBeFuckedUp = suitable[rng.Next(suitable.Count)];
            ai.agent.SetDestination(ai.toBeFuckedUp.waypoint.transform.position);
            ai.toBeFuckedUp.inUse = true;
        }
    }

    public override State GetNextState(AiFsm ai)
    {
        if (ai.toBeFuckedUp == null)
        {
            return ai.defaultWalkingState;
        }
        else
        {
            if (ai.agent.remainingDistance <= 0.5 && !ai.agent.pathPending)
            {
                // A target that became locked while the AI walked there is abandoned without being
                // activated.
                if (ai.toBeFuckedUp.internalLock)
                {
                    ai.toBeFuckedUp.inUse = false;
                    if (ai.toBeFuckedUp.anim != null && ai.toBeFuckedUp.anim != string.Empty)
                    {
                        ai.anim.SetBool(ai.toBeFuckedUp.anim, false);
                    }
                    ai.toBeFuckedUp = null;
                    return ai.defaultWalkingState;
                }
                else
                {
                    if (ai.toBeFuckedUp.workTime > 0)
                    {
                        if (ai.toBeFuckedUp.anim != null && ai.toBeFuckedUp.anim != string.Empty)
                        {
                            ai.anim.SetBool(ai.toBeFuckedUp.anim, true);
                        }
                        // The first frame at the target starts the countdown at workTime. Later
                        // frames subtract frame time until it reaches zero or below, then fall
                        // through to Activate. Example: workTime 3 gives about three seconds of
                        // work.
                        if (ai.lastShot == -99)
                        {
                            ai.lastShot = ai.toBeFuckedUp.workTime;
                            return this;
                        }
                        else if (ai.lastShot > 0)
                        {
                            ai.lastShot -= Time.deltaTime;
                            return this;
                        }
                    }
                    if (ai.toBeFuckedUp.anim != null && ai.toBeFuckedUp.anim != string.Empty)
                    {
                        ai.anim.SetBool(ai.toBeFuckedUp.anim, false);
                    }
                    ai.toBeFuckedUp.inUse = false;
                    ai.toBeFuckedUp.Activate();
                    ai.toBeFuckedUp = null;
                    return ai.defaultWalkingState;
                }
            }
            else
            {
                return this;
            }
        }
    }
}
