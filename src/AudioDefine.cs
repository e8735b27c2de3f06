using System;

/// <summary>
/// Class AudioDefine.
/// </summary>
public class AudioDefine
{

    /// <summary>
    /// The HAL l_ bg
    /// </summary>
    public static String HALL_BG = "bgm_lobby";
    /// <summary>
    /// The WXH H_ bg
    /// </summary>
    public static String WXHH_BG = "WXHHbgm";
    /// <summary>
    /// The matc h_ bg
    /// </summary>
    public static String MATCH_BG = "bgm_cpt";
    /// <summary>
    /// The commo n_ button_ click
    /// </summary>

	public static String COMMON_BUTTON_CLICK = "B02";

	/// <summary>
	/// The string values name the clips, not the constants: FISH_CATCH_BOSS plays CoinLightMove and
	/// CHANGE_GUN plays change_seat.
	/// </summary>
	public static String FISH_CATCH_BOSS="CoinLightMove";

	/// <summary>
	/// The change gun
	/// </summary>
	public static String CHANGE_GUN = "change_seat";

	public static String MAIN_WAVE_LOOP = "WaveBackground";
}
