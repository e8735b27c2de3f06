/*
 * Gets an image off the URL in a coroutine and, when it arrives, turns the whole texture into a
 * sprite with a centered pivot and puts it on the given Image. The coroutine runs on a singleton
 * that is created on first use and kept across scenes. A failed download is logged and leaves the
 * Image as it was.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Downloads an image from a URL into an Image's sprite, on an object kept across scenes.
/// </summary>
public class AsyncImageDownload : MonoBehaviour
{
    private static AsyncImageDownload m_instance;

    public static AsyncImageDownload Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("AsyncImageDownload");
                // Unity stops a coroutine when its object is destroyed, so keeping this object
                // across scene loads lets a download started before a scene change finish.
                DontDestroyOnLoad(go);
                m_instance = go.AddComponent<AsyncImageDownload>();
            }
            return m_instance;
        }
    }

    public void SetAsyncImage(string url, Image image)
    {
        // The coroutine runs on this singleton, not on the caller's object, so it goes on after
        // the caller's object is gone.
        StartCoroutine(DownloadImage(url, image));
    }

    IEnumerator DownloadImage(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            MyDebug.LogError(url + " : " + www.error);
            yield break;
        }
        Texture2D texture = www.texture;
        // The Image may have been destroyed while the download ran, and Unity's equality treats a
        // destroyed object as null.
        if (image != null)
        {
            image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
