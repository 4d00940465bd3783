using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Names for the AI fish.
/// </summary>
public class FishNames
{
    private static readonly string[] NAMES = new string[]
    {
        "Bubbles", "Finn", "Gill", "Coral", "Splash", "Pearl", "Goldie", "Sushi",
        "Nibbles", "Wally", "Scales", "Sandy", "Guppy", "Flounder", "Squirt", "Tuna"
    };

    /// <summary>
    /// Returns count different names in random order; count must not exceed the list's length.
    /// </summary>
    public static List<string> generateRandom(int count)
    {
        List<string> remaining = new List<string>(NAMES);
        List<string> names = new List<string>();
        for (int i = 0; i < count; i++)
        {
            int index = (int) (Random.value * remaining.Count);
            names.Add(remaining[index]);
            remaining.RemoveAt(index);
        }
        return names;
    }
}
