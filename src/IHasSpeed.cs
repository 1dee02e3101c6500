/*
 * Speed contract for movers whose speed can be changed and reset to a base value.
 */
using UnityEngine;

public interface IHasSpeed 
{
    void SetSpeed(float speed);
    float GetSpeed();
    float GetBaseSpeed();
}
