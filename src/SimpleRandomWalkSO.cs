/*
 * Holds random-walk settings as an asset that can be made from the Create menu.
 */
using UnityEngine;

[CreateAssetMenu]
public class SimpleRandomWalkSO : ScriptableObject
{
    public int iterations = 10;
    public int walkLength = 10;
    public bool startRandomlyEachIteration = true;
}
