using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Class ConfigDataManager.
/// </summary>
public class ConfigDataManager : Util.Singleton<ConfigDataManager>
{
    /// <summary>
    /// The json file name
    /// </summary>
    private Dictionary<string,string> JsonFileName;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigDataManager"/> class.
    /// </summary>
    public ConfigDataManager()
    {

    }

    /// <summary>
    /// Inits this instance.
    /// </summary>
    public void Init()
    {
        // Init must run before getJsonFile. Until then the dictionary is null, and every lookup
        // returns null.
        JsonFileName = new Dictionary<string, string>();
        JsonFileName.Add ("Info", "info");
		JsonFileName.Add ("Materials", "Materials");

    }

    /// <summary>
    /// Gets the json file.
    /// </summary>
    /// <returns>The json file.</returns>
    /// <param name="key">Key.</param>
    public string getJsonFile(string key)
    {
        // A null dictionary or a missing key throws inside the try. The exception is swallowed, so
        // callers get null and must check for it.
        try
        {
            return JsonFileName[key];
        }
        catch (Exception)
        {
        }
        return null;
    }

    /// <summary>
    /// Loads the data.
    /// </summary>
    public void LoadData()
    {
    }
        
    /// <summary>
    /// Loads the json.
    /// </summary>
    /// <returns>The json.</returns>
    /// <param name="fileName">File name.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public List<T> LoadJson<T>(string fileName)
    {
        // If no asset exists under FileData/, the .text access throws. An empty file returns null,
        // not an empty list.
        string jsonStr = ((TextAsset)Resources.Load("FileData/" + fileName)).text;
		if (jsonStr.Length > 0)
		{
			return LitJson.JsonMapper.ToObject<List<T>>(jsonStr);
		} else
		{
			return null;
		}
    }
}
