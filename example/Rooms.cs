using UnityEngine;

/// <summary>
/// Makes the prep room, the viewing room and their "<room>_<day>-<part>" scenes.
/// </summary>
public static class Rooms
{
	public static void Register()
	{
	}
}
