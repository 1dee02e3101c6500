/*
 * On finishing, the interaction hands the player the newBucket pickup. Beginning or cancelling has
 * no effect.
 */
using UnityEngine;

public class WaterSource : Interactable {

    public PickupType newBucket;

    protected override void OnInteractBegin(PlayerController player)
    {
    }

    protected override void OnInteractCancel(PlayerController player)
    {
    }

    protected override void OnInteractEnd(PlayerController player)
    {
        player.inventory.Add(newBucket);
    }
}
