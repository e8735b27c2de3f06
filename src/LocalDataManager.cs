using UnityEngine;

/// <summary>
/// Class LocalDataManager.
/// </summary>
public class LocalDataManager : Util.Singleton<LocalDataManager>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LocalDataManager"/> class.
    /// </summary>
    public LocalDataManager()
    {

    }
    /// <summary>
    /// Inits this instance.
    /// </summary>
    protected void Init()
    {
    }

    /// <summary>
    /// Gets the string value.
    /// </summary>
    /// <returns>The string value.</returns>
    /// <param name="key">Key.</param>
    /// <param name="defaultVal">Default value.</param>
	public string getStringValue(string key, string defaultVal)
	{
		// PlayerPrefs returns defaultVal only when the key is absent.
		return PlayerPrefs.GetString(key, defaultVal);
    }

    /// <summary>
    /// Sets the string value.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="val">Value.</param>
	public void setStringValue(string key, string val)
	{
		MyDebug.Log(key + ":" + val);
		// PlayerPrefs writes are not flushed here. Unity saves them on quit or when
		// PlayerPrefs.Save is called.
		PlayerPrefs.SetString(key, val);
    }

    /// <summary>
    /// Gets the int value.
    /// </summary>
    /// <returns>The int value.</returns>
    /// <param name="key">Key.</param>
    /// <param name="defaultVal">Default value.</param>
    public int getIntValue(string key, int defaultVal)
    {
        return PlayerPrefs.GetInt(key, defaultVal);
    }

    /// <summary>
    /// Sets the int value.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="val">Value.</param>
    public void setIntValue(string key, int val)
    {
		PlayerPrefs.SetInt(key, val);
    }

    /// <summary>
    /// Gets the float value.
    /// </summary>
    /// <returns>The float value.</returns>
    /// <param name="key">Key.</param>
    /// <param name="defaultVal">Default value.</param>
    public float getFloatValue(string key, float defaultVal)
    {
        return PlayerPrefs.GetFloat(key, defaultVal);
    }

    /// <summary>
    /// Sets the float value.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="val">Value.</param>
    public void setFloatgValue(string key, float val)
    {
		PlayerPrefs.SetFloat(key, val);
    }

    /// <summary>
    /// Gets the bool value.
    /// </summary>
    /// <returns>The bool value.</returns>
    /// <param name="key">Key.</param>
    /// <param name="defaultVal">Default value.</param>
    public bool getBoolValue(string key, bool defaultVal)
    {
        // Bools are stored as ints, and only 1 reads as true. For example, a stored 2 reads as
        // false, while an absent key yields defaultVal through defValue.
        int defValue = 0;
        if (defaultVal)
        {
            defValue = 1;
        }

		int value = PlayerPrefs.GetInt(key, defValue);
        if (value == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the bool value.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="val">Value.</param>
    public void setBoolValue(string key, bool val)
    {
        // Writes only 0 or 1, so values read back by getBoolValue stay consistent.
        int value = 0;
        if (val)
        {
            value = 1;
        }
		PlayerPrefs.SetInt(key, value);
    }
}
