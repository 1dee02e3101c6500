/*
 * Lets the player wash one dish from the DishesFuckupable on the same object per completed
 * interaction, playing the object's AudioSource while washing.
 */
using UnityEngine;

public class DishesInteractable : Interactable
{
    DishesFuckupable fuckupable;

    void Start()
    {
        fuckupable = GetComponent<DishesFuckupable>();
    }

    protected override void OnInteractBegin(PlayerController player)
    {
        // With no dishes, the interaction is cancelled at once; the sound starts first, so
        // OnInteractCancel stops it.
        GetComponent<AudioSource>().Play();
        if (fuckupable.dishCount == 0)
        {
            CancelInteraction();
        }
    }

    protected override void OnInteractCancel(PlayerController player)
    {
        GetComponent<AudioSource>().Stop();
    }

    protected override void OnInteractEnd(PlayerController player)
    {
        // Removes one dish and refreshes the pile, so each completed wash lowers the count by
        // exactly one.
        if (fuckupable.dishCount > 0)
        {
            fuckupable.dishCount -= 1;
            fuckupable.SetDishVisibility();
        }
        GetComponent<AudioSource>().Stop();
    }

    public override string GetText(PlayerController player)
    {
        // With no dishes, this message replaces the usual prompt.
        if (fuckupable.dishCount == 0)
        {
            return "No dishes to do! :)";
        }
        else
        {
            return base.GetText(player);
        }
    }

    /// <summary>
    /// Washing needs empty hands.
    /// </summary>
    public override bool IsDoable(PlayerController player)
    {
        return !player.handFull;
    }
}
