/*
 * Base for AI state assets: StateSetup runs on entering the state, and GetNextState runs each
 * frame, returning itself to stay.
 */
using UnityEngine;

public abstract class State : ScriptableObject
{
    public abstract void StateSetup(AiFsm ai);
    public abstract State GetNextState(AiFsm ai);
}
