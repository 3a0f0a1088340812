using UnityEngine;

/// <summary>
/// A place on a tile taken by an item: its local position and the item's instance id.
/// </summary>
public class Slot
{
	public Vector3 pos;
	public int id;
}
