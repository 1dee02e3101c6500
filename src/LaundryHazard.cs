/*
 * A laundry pile that slows anything with IHasSpeed standing in its trigger to newSpeed, and
 * restores its base speed when it leaves. Completing the interaction gives newLaundryBox and
 * removes the pile.
 */
using System.Collections.Generic;
using UnityEngine;

public class LaundryHazard : Interactable {
    public PickupType newLaundryBox;
    public float newSpeed = 2;
    List<IHasSpeed> inTrigger = new List<IHasSpeed>();

    public void FixedUpdate()
    {
        // The list is cleared each physics step and refilled by OnTriggerStay, so it holds what is
        // inside the trigger now.
        inTrigger.Clear();
    }

    public void OnTriggerStay(Collider entering)
    {
        IHasSpeed hasSpeed = entering.GetComponent<IHasSpeed>();
        if (hasSpeed != null)
        {
            hasSpeed.SetSpeed(newSpeed);
            inTrigger.Add(hasSpeed);
        }
    }

    public void OnTriggerExit(Collider exiting)
    {
        IHasSpeed hasSpeed = exiting.GetComponent<IHasSpeed>();
        if (hasSpeed != null)
        {
            hasSpeed.SetSpeed(hasSpeed.GetBaseSpeed());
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
        // Restores everyone still inside before the pile is destroyed.
        foreach (IHasSpeed hasSpeed in inTrigger)
        {
            hasSpeed.SetSpeed(hasSpeed.GetBaseSpeed());
        }
        player.inventory.Add(newLaundryBox);
        Destroy(gameObject);
    }
}
