/*
 * Spot where the player sets down a carried laundry basket or bucket. The first inventory item
 * whose id begins with "laundryBasket" or "bucket" is removed, and the prefab matching its exact
 * id is spawned here.
 */
using UnityEngine;

public class PlaceBasket : Interactable
{
    public GameObject empty;
    public GameObject full;
    public GameObject bucketEmpty;
    public GameObject bucketFull;

    protected override void OnInteractBegin(PlayerController player)
    {

    }

    protected override void OnInteractCancel(PlayerController player)
    {

    }

    protected override void OnInteractEnd(PlayerController player)
    {
        PickupType basket = player.inventory.Find(i => i.id.StartsWith("laundryBasket") || i.id.StartsWith("bucket"));
        player.inventory.Remove(basket);
        // An id that has one of the prefixes but none of these four exact values is removed with
        // nothing spawned.
        if (basket.id.Equals("laundryBasket"))
        {
            Instantiate(empty, this.transform.position, this.transform.rotation);
        }
        else if (basket.id.Equals("laundryBasketFilled"))
        {
            Instantiate(full, this.transform.position, this.transform.rotation);
        }
        else if (basket.id.Equals("bucket"))
        {
            Instantiate(bucketEmpty, this.transform.position, this.transform.rotation);
        }
        else if (basket.id.Equals("bucketFilled"))
        {
            Instantiate(bucketFull, this.transform.position, this.transform.rotation);
        }
    }

    public override bool IsDoable(PlayerController player)
    {
        // Unity's implicit bool conversion of the found object makes this true only when such an
        // item is carried.
        return player.inventory.Find(i => i.id.StartsWith("laundryBasket") || i.id.StartsWith("bucket"));
    }
}
