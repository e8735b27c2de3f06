/// <summary>
/// Class PropNum.
/// </summary>
public class PropNum
{
    /// <summary>
    /// The health
    /// </summary>
    public int health;
    /// <summary>
    /// The iceprop
    /// </summary>
    public int iceprop;
    /// <summary>
    /// The findprop
    /// </summary>
    public int findprop;
    //钥匙套装
	/// <summary>
	/// The keyprop
	/// </summary>
    public int keyprop;
}
