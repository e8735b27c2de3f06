using System;

/// <summary>
/// Class CreateInfo.
/// </summary>
[Serializable]
public class CreateInfo
{
    /// <summary>
    /// The identifier
    /// </summary>
    public int Id;
    /// <summary>
    /// The location
    /// </summary>
    public int Location;
    /// <summary>
    /// The time
    /// </summary>
    public int Time;
    /// <summary>
    /// The start time
    /// </summary>
    public long StartTime;
    /// <summary>
    /// The is complete
    /// </summary>
    public bool isComplete;
    /// <summary>
    /// The is have
    /// </summary>
    public bool isHave;
}
