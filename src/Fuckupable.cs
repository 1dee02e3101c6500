using UnityEngine;

/// <summary>
/// This is a target the AI can sabotage. FuckupState weights its choice by likelinessFactor and
/// filters it by minDifficulty, inUse and internalLock.
/// </summary>
public abstract class Fuckupable : MonoBehaviour {
    public GameObject waypoint;
    /// <summary>
    /// The name of the animator bool held while working. Null or empty means no animation.
    /// </summary>
    public string anim;
    public float minDifficulty;
    public float workTime;
    public int likelinessFactor;
    public bool lockable;

    [HideInInspector] public bool inUse;
    [HideInInspector] public bool internalLock;

    /// <summary>
    /// Magic function called by Mitbewohners when they fuck up the interactive.
    /// </summary>
    public abstract void Activate();
}
