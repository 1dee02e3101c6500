using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps work progress across interrupted sessions. Completing the interaction wins the game.
/// </summary>
public class Workstation : Interactable
{
    public float progress;

    protected override void OnInteractBegin(PlayerController player)
    {
        // Moves the start time back by the saved progress, so time measured from it includes
        // earlier sessions. Example: interactingSince 100 with progress 4 becomes 96, and a cancel
        // at 103 saves progress 7.
        interactingSince -= progress;
        GetComponent<AudioSource>().Play();
    }

    protected override void OnInteractCancel(PlayerController player)
    {
        progress = Time.time - interactingSince;
        GetComponent<AudioSource>().Stop();
    }

    protected override void OnInteractEnd(PlayerController player)
    {
        GameObject.Find("PlayerContainer").GetComponent<PlayerController>().GameEnd("You Win!");
        GetComponent<AudioSource>().Stop();
        // Progress also feeds PlayerController.GetDifficulty.
        progress = interactionDuration;
    }
}
