// The host's hazard, ability and effect prefabs for the tile events and the suits.
using UnityEngine;
using static Wiring;

public static partial class Scenes
{
    static void Hazards(Transform prefabs)
    {
    }
}
