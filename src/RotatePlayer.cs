/*
 * Turns the object 60 degrees about the vertical axis per Space press, easing toward the target
 * rotation each frame.
 */
using UnityEngine;

public class RotatePlayer : MonoBehaviour
{
    Quaternion targetRotation;
    public float smooth = 1;

    void Start()
    {
        targetRotation = transform.rotation;
    }
	
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            targetRotation *= Quaternion.AngleAxis(60, Vector3.up);
        }
        // Example: smooth 1 at 60 fps gives t of about 0.17, closing about a sixth of the
        // remaining angle each frame.
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 10 * smooth
            * Time.deltaTime);
    }
}
