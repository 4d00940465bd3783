using UnityEngine;

/// <summary>
/// Sits on each food template (plankton, bait, puffer, catch).
/// </summary>
public class Food : MonoBehaviour
{
    public int eatLevel; /* Grow level a fish needs to eat this */
    public int points; /* Points for the fish that eats it */
}
