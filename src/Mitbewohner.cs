/*
 * Holds one inspector-set minimum difficulty number on a game object.
 */
using UnityEngine;

public class Mitbewohner : MonoBehaviour {
    public float minDifficulty;
}
