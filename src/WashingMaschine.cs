/*
 * Swaps the player's first dependent item for newBasket and then runs a timed wash. While washing,
 * the machine shakes sideways and refuses new interactions.
 */
using System.Collections.Generic;
using UnityEngine;

public class WashingMaschine : Interactable
{
    public float washingTime;
    public PickupType newBasket;

    Vector3 origpos;
    /// <summary>
    /// Set to -1 while idle, otherwise the time the wash started.
    /// </summary>
    private float washingSince = -1;
    public void Start()
    {
        origpos = transform.position;
    }

    public void Update()
    {
        base.Update();
        // When washingTime has passed, the machine returns to idle and its resting position. Until
        // then, it shakes along x by up to 0.05 units.
        if (washingSince != -1 && washingSince + washingTime <= Time.time)
        {
            washingSince = -1;
            transform.position = origpos;
        }
        else if (washingSince != -1)
        {
            transform.position = origpos + new Vector3(Mathf.Sin(Time.time*90.0f)*0.05f,0,0);
        }
    }

    protected override void OnInteractBegin(PlayerController player)
    {
    }

    protected override void OnInteractCancel(PlayerController player)
    {
    }

    protected override void OnInteractEnd(PlayerController player)
    {
        // Removes the item in dependents[0] before adding the new basket. The wash then starts,
        // which blocks IsDoable until it finishes.
        player.inventory.Remove(dependents[0]);
        player.inventory.Add(newBasket);
        washingSince = Time.time;
    }

    /// <summary>
    /// The machine takes no other basket while it washes.
    /// </summary>
    public override bool IsDoable(PlayerController player)
    {
        return -1 == washingSince;
    }
}
