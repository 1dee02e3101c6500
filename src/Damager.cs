using UnityEngine;

public class Damager : MonoBehaviour
{
    public PlayerController pc;

    private void OnTriggerEnter(Collider other)
    {
        AiFsm ai = other.GetComponent<AiFsm>();
        // A hit counts only while the player's attack is active and the flatmate is not dying.
        if (ai != null && pc.IsAttacking() && !ai.invincible && ai.hp > 0)
        {
            ai.hp -= 1;
            // The hit sound is skipped when this hit brings hp to zero, since AiFsm plays the
            // death sound then.
            if (ai.hp != 0) other.GetComponents<AudioSource>()[0].Play();
        }
    }
}
