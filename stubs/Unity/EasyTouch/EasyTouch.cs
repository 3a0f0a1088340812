// Stand-in for the EasyTouch asset-store library: the host feeds swipes; a swipe that starts in a reserved
// area raises nothing, any other raises On_SwipeEnd.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Gesture
{
    public EasyTouch.SwipeType swipe;
    public Vector2 startPosition;
}

public static class EasyTouch
{
    public enum SwipeType { None, Left, Right, Up, Down, Other }
    public delegate void SwipeEndHandler(Gesture gesture);
    public static event SwipeEndHandler On_SwipeEnd;
    static readonly List<Rect> reserved = new List<Rect>();

    public static void AddReservedArea(Rect r) { if (!reserved.Contains(r)) reserved.Add(r); }
    public static void AddReservedGuiArea(Rect r) => AddReservedArea(r);

    /// <summary>The host's swipe, from a screen position (top left is 0, 0).</summary>
    public static void Swipe(SwipeType type, Vector2 start)
    {
        if (reserved.Any(r => r.Contains(start))) return;
        On_SwipeEnd?.Invoke(new Gesture { swipe = type, startPosition = start });
    }
}
