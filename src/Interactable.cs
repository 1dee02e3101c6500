/*
 * Base for anything the player can use with a timed hold. StartInteraction records the player and
 * callbacks and calls OnInteractBegin. Update then shows percent progress in the "ProgressBar"
 * text. Once interactionDuration has passed, it removes the dependent items, calls OnInteractEnd
 * and calls the success callback. CancelInteraction can end it early and calls the cancel callback
 * instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class Interactable : MonoBehaviour {
    public float interactionDuration;
    public int prio;
    public string description;
    public string animName;
    public Transform animPos;

    protected float interactingSince;
    bool interacting;

    System.Action successCallback;
    System.Action cancelCallback;

    protected PlayerController player;

    /// <summary>
    /// Items the player must carry to interact; an empty array means none are needed.
    /// </summary>
    public PickupType[] dependents;
    public bool autoHold;

    Text progressText;

    public void StartInteraction(PlayerController player, Action successCallback, Action cancelCallback)
    {
        // This is looked up before OnInteractBegin, so a subclass that cancels from inside that
        // hook can still clear the text.
        progressText = GameObject.Find("ProgressBar").GetComponent<Text>();
        interactingSince = Time.time;
        this.player = player;
        this.successCallback = successCallback;
        this.cancelCallback = cancelCallback;
        interacting = true;
        OnInteractBegin(player);
        // This check runs after OnInteractBegin, so that hook sees every start, even one cancelled
        // here for missing items.
        if (!HasDependents(player))
        {
            CancelInteraction();
        }
        // A duration of zero or less completes in this same call, so Update never runs the timed
        // path for it.
        if (interacting && interactionDuration <= 0)
        {
            interacting = false;
            OnInteractEnd(player);
            successCallback();
        }
    }

    public void CancelInteraction()
    {
        OnInteractCancel(player);
        interacting = false;
        if (cancelCallback != null)
        {
            cancelCallback();
        }
        progressText.text = string.Empty;
    }

    public void Update()
    {
        if (interacting)
        {
            // Example: 1.5 s into a 2 s interaction shows 75%.
            progressText.text = (((int)((Time.time - interactingSince) / interactionDuration * 100))) + "%";
            if (Time.time - interactingSince >= interactionDuration)
            {
                foreach (PickupType type in dependents)
                {
                    // Items are matched by id here, while HasDependents matches the same
                    // PickupType instance.
                    player.inventory.Remove(player.inventory.Find(i => i.id.Equals(type.id)));
                }
                OnInteractEnd(player);
                interacting = false;
                if (successCallback != null)
                {
                    successCallback();
                }
                progressText.text = string.Empty;
            }
        }
    }

    protected abstract void OnInteractBegin(PlayerController player);
    protected abstract void OnInteractCancel(PlayerController player);
    protected abstract void OnInteractEnd(PlayerController player);

    /// <summary>
    /// Gives the specified player the specific hover text upon interacting with the interactable.
    /// </summary>
    /// <param name="player"></param>
    /// <returns></returns>
    public virtual string GetText(PlayerController player)
    {
        string toShow;
        if (HasDependents(player))
        {
            // "Hold" is shown only for timed interactions without autoHold.
            toShow = (interactionDuration > 0 && !autoHold ? "Hold" : "Press") + " [SPACE] to " + description;
        }
        else
        {
            toShow = "You need ";
            int n = 0;
            foreach (PickupType type in dependents)
            {
                n += 1;
                char c = type.displayName[0];
                toShow += "a";
                if (c == 'a' || c == 'e' || c == 'i' || c == 'o' || c == 'u'
                    || c == 'A' || c == 'E' || c == 'I' || c == 'O' || c == 'U')
                {
                    toShow += "n";
                }
                toShow += " " + type.displayName;
                // Example: dependents Bucket, Sponge and Soap give "You need a Bucket, a Sponge
                // and a Soap to " plus the description and a full stop; "an" is used before a
                // vowel.
                if (n == dependents.Length)
                {
                    toShow += " to " + description + ".";
                }
                else if (n == dependents.Length - 1)
                {
                    toShow += " and ";
                }
                else
                {
                    toShow += ", ";
                }
            }
        }
        return toShow;
    }

    bool HasDependents(PlayerController player)
    {
        foreach (PickupType type in dependents)
        {
            // Every dependent must be present; a single missing one returns false.
            if (player.inventory.Find(i => i == type) == null)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Returns if the Player is able to start interacting.
    /// </summary>
    /// <param name="player">Player</param>
    /// <returns>Is he able to</returns>
    public virtual bool IsDoable(PlayerController player)
    {
        return true;
    }
}
