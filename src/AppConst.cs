/*
 * Holds process-wide connection, version, channel and update settings as static fields, plus a
 * list of gateway entries and an index into that list; any code can read or change them.
 */
using System.Collections.Generic;
/// <summary>
/// One gateway entry as stored in AppConst.gGateWayList.
/// </summary>
public class GateWay
{
    public int SocketPort;
    public string SocketAddress;
    public int playerEnterNum;
}
public class AppConst
{
    public static int SocketPort = 1155;//普通连接端口
    public static string SocketAddress = "192.168.1.41"; // 普通连接地址
    public static string app_version = "1.0"; //程序版本，仅AppInit需要判断
    public static string updateres_url = string.Empty;// 更新资源地址

    /// <summary>
    /// AppInit tests this for 1: it then starts Umeng analytics and seeds lower prop counts and ad
    /// time on first run.
    /// </summary>
    public static int channel_type = 1; //平台渠道

    public static List<GateWay> gGateWayList = new List<GateWay>();
    /// <summary>
    /// Index into gGateWayList; nothing here keeps it within the list's bounds.
    /// </summary>
    public static int gGateWayListInd = 0;

    public static string channel_id = "seek_android_20181106";
    public static string appKey = "YOUR_APP_KEY";
    public static string CheckUpdate_Url = "http://pick.example/client/pick";

}  
