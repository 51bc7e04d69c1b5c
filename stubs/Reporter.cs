// Stand-in for the in-game log viewer (Reporter), which draws with the engine's GUI: with no screen here,
// OnGUIDraw writes to standard error the Debug.Log lines that came since its last draw.
using System;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    int drawn;

    public void OnGUIDraw()
    {
        for (; drawn < Debug.lines.Count; drawn++)
        {
            Console.Error.WriteLine(Debug.lines[drawn]);
        }
    }
}
