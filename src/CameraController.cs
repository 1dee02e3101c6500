/*
 * Moves the camera with the player, keeping the offset present at Start; LateUpdate lets it follow
 * movement made earlier in the same frame.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject player;
    Vector3 offset;

    void Start()
    {
        offset = transform.position - player.transform.position;
    }

    void LateUpdate()
    {
        transform.position = player.transform.position + offset;
    }
}
