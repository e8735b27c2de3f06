using System;

/// <summary>
/// Class InfoDefine.
/// </summary>
[Serializable]
public class InfoDefine
{
    /// <summary>
    /// The themeid
    /// </summary>
    public int themeid;
    /// <summary>
    /// The common
    /// </summary>
    public int common;
    /// <summary>
    /// The memory
    /// </summary>
    public int memory;
    /// <summary>
    /// The color
    /// </summary>
    public int color;
    /// <summary>
    /// The rankid
    /// </summary>
    public int rankid;
    /// <summary>
    /// The key
    /// </summary>
    public int key;
    /// <summary>
    /// The nameid
    /// </summary>
    public int nameid;
    /// <summary>
    /// The contextid
    /// </summary>
    public int contextid;
    /// <summary>
    /// The author identifier
    /// </summary>
    public int authorId;//author user id
}
