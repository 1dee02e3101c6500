/*
 * Shows a pile of dish meshes that grows by one each time an AI activates it; one activation past
 * a full pile clears the pile and spawns the elemental.
 */
using UnityEngine;

public class DishesFuckupable : Fuckupable
{
    public int dishCount;
    public GameObject elemental;
    public GameObject spawn;

    Transform dishes;

	// Use this for initialization
	public void Start ()
    {
        dishes = transform.Find("PRP_dishes");
        SetDishVisibility();
	}
	
    public override void Activate()
    {
        dishCount += 1;
        // Example: with 3 dish children, activating at count 3 makes 4, which resets the count to
        // 0 and spawns the elemental at spawn.
        if (dishCount > dishes.childCount)
        {
            dishCount = 0;
            Instantiate(elemental, spawn.transform.position, spawn.transform.rotation);
        }
        SetDishVisibility();
    }

    public void SetDishVisibility()
    {
        for (int i = 0; i < dishes.childCount; i++)
        {
            // The first dishCount children are shown and the rest are hidden.
            dishes.GetChild(i).GetComponent<MeshRenderer>().enabled = i < dishCount;
        }
    }
}
