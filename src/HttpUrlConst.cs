/*
 * Maps integer keys to service base URLs held in private static strings.
 */
using System.Collections.Generic;


public class HttpUrlConst
{

	private static string Web_UserCenter = "http://192.168.1.14:8802/uc";
	private static string Web_GameCenter = "http://192.168.1.14:8802/gc";
	private static string Web_PayCenter = "http://192.168.1.14:8802/pc";
	private static string Web_GameTop = "http://192.168.1.14:8802/gt";
	private static string Web_MainGame = "http://192.168.1.14:8802/mg";

    /// <summary>
    /// The base strings are declared above this dictionary, so static initialization in textual
    /// order has already set them to non-null values here.
    /// </summary>
    public static Dictionary<int, string> Web_Urls = new Dictionary<int, string>()
	{
		{1001, Web_UserCenter},
	};
}
