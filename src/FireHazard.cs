/*
 * A fire that ends the game once timeUntilBurndown seconds have passed since it appeared.
 * Completing its interaction gives the player newBucket and removes the fire, which also stops the
 * timer.
 */
using UnityEngine;

public class FireHazard : Interactable {
    public float timeUntilBurndown;
    float startTime;
    public PickupType newBucket;
    PlayerController myPlayer;

    private void Start()
    {
        startTime = Time.time;
        myPlayer = GameObject.Find("PlayerContainer").GetComponent<PlayerController>();
    }

    void Update()
    {
        // This Update hides the base one, so the base call is what keeps the interaction progress
        // running.
        base.Update();
        if (startTime + timeUntilBurndown < Time.time && !myPlayer.lost)
        {
            myPlayer.GameEnd("The house burnt down!");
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
        player.inventory.Add(newBucket);
        Destroy(gameObject);
    }
}
