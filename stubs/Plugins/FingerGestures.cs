// Stand-in for the touch-gesture asset-store package's FingerGestures, for running the game here.
// Touches holds the fingers now on the screen; the input device adds a Finger when a touch starts
// and removes it after the touch has ended and its mouse messages have been sent.
using System.Collections.Generic;

public class FingerGestures
{
    public class Finger
    {
        // Time.time when the finger touched the screen (spelled as the scripts read it).
        public float StarTime;
    }

    public static List<Finger> Touches = new List<Finger>();
}
