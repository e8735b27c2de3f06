/// <summary>
/// Class GameModleType.
/// </summary>
public class GameModleType
{
    /// <summary>
    /// The m o d l e_ common
    /// </summary>
    public const int MODLE_COMMON = 1;
    /// <summary>
    /// The m o d l e_ memory
    /// </summary>
    public const int MODLE_MEMORY = 3;
    /// <summary>
    /// The m o d l e_ color
    /// </summary>
	public const int MODLE_COLOR = 2;
}
