/*
 * On finishing, the interaction gives the player the newLaundryBox pickup. Beginning or cancelling
 * does nothing.
 */
using UnityEngine;

public class WashingBoard : Interactable
{
    public PickupType newLaundryBox;

    protected override void OnInteractBegin(PlayerController player)
    {
    }

    protected override void OnInteractCancel(PlayerController player)
    {
    }

    protected override void OnInteractEnd(PlayerController player)
    {
        player.inventory.Add(newLaundryBox);
    }
}
