using System.Collections.Generic;

/// <summary>
/// A container class for the serializable game save data.
/// </summary>
public class GameSaveData
{
    /// <summary>
    /// The version of the save file. 0 for saves written before it was recorded.
    /// </summary>
    public int Version;

    /// <summary>
    /// The revision of the game for which this save is valid.
    /// </summary>
    public int Revision;

    /// <summary>
    /// The day the player has reached.
    /// </summary>
    public int Day;

    /// <summary>
    /// The part of the day the player has reached.
    /// </summary>
    public int Part;

    /// <summary>
    /// Whether the player chose to accept the suicide cadaver.
    /// </summary>
    public bool SuicideOk;

    /// <summary>
    /// The hashes of the names of the NPCs the player has talked to.
    /// </summary>
    public List<int> NpcHashList;
}
