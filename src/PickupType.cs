/*
 * Asset naming an item: id is matched in code, and displayName is shown in texts.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Pickup Type")]
public class PickupType : ScriptableObject
{
    public string id;
    public string displayName;
}
