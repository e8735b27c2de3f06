using System;

/// <summary>
/// Class GoodDefine.
/// </summary>
[Serializable]
public class GoodDefine
{
    /// <summary>
    /// The identifier
    /// </summary>
    public int id;
    /// <summary>
    /// The number
    /// </summary>
    public int num;
    /// <summary>
    /// The status
    /// </summary>
    public int status;
}

/// <summary>
/// Class GoodsDefine.
/// </summary>
[Serializable]
public class GoodsDefine
{
    /// <summary>
    /// The goodinfos
    /// </summary>
    public GoodDefine[] goodinfos;
}
