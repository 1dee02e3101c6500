/*
 * An item lying in the world; completing the interaction adds its PickupType to the inventory and
 * removes the object.
 */
using UnityEngine;

public class Pickup : Interactable
{
    public PickupType type;
    public bool mayNotHaveHandsFull;

    // Use this for initialization
    void Start()
    {
        // An empty description becomes "pick up" plus the item's display name.
        if (description.Equals(string.Empty))
            description = "pick up " + type.displayName;
    }

    protected override void OnInteractBegin(PlayerController player)
    {

    }

    protected override void OnInteractCancel(PlayerController player)
    {

    }

    protected override void OnInteractEnd(PlayerController player)
    {
        player.inventory.Add(type);
        Destroy(gameObject);
    }

    public override bool IsDoable(PlayerController player)
    {
        // Full hands block pickup only when mayNotHaveHandsFull is set.
        return !mayNotHaveHandsFull || !player.handFull;
    }
}
