/*
 * Plain data holder for a user's id, chair, game kind, server and room details, with an optional
 * buffer and its length.
 */
using System;

public class BaseInfo
{
    public int dwUserID;
    public int wChairID;
    public Int16 wKindID;
    public UInt16 wServerID;
    public Int16 wGameGenre;
    public Int16 wChairCount;
    public int dwVideoAddr;
    public String szKindName;
    public String szServerName;
    /// <summary>
    /// Room and table ids start at -1, while all other fields start at their type defaults.
    /// </summary>
    public int wRoomID = -1;
    public int wTableID = -1;
    public byte cbBufferLen;
    public Byte[] szOprionBuf;
}
