/*
 * Downloads a URL with Unity's WWW class as a coroutine, reporting progress through a callback,
 * then writes the bytes to savePath and logs the elapsed milliseconds. DownFile restarts the
 * stopwatch and stores the request in a field; CreatFile writes the file, disposes that request
 * and stops the stopwatch, so it relies on DownFile having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Diagnostics;
using System.IO;

using System.Collections;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

public class WWWLoad
{
    private Stopwatch stopWatch = new Stopwatch();
    private WWW www;
    public WWWLoad()
    {

    }
    /// <summary>
    /// url ：文件下载网址 
    /// savePath：下载保存路径
    /// </summary> 
    public IEnumerator DownFile(string url, string savePath, Action<WWW> process)
    {
        FileInfo file = new FileInfo(savePath);
        stopWatch.Restart();
        www = new WWW(url);

        // The callback runs after each one-frame wait, so its last call may already see the
        // finished request; a null process is skipped.
        while (!www.isDone)//返回下载进度
        {
            yield return 0;
           
            if (null != process)
                process(www);
        }
        yield return www;
        // A failed download writes nothing.
        if (www.isDone && www.error == null)
        {
            CreatFile(savePath, www.bytes);
        }
    }

    /// <summary>
    /// 创建文件
    /// </summary>
    public void CreatFile(string savePath, byte[] bytes)
    {
        // FileMode.Create replaces any existing content at savePath.
        FileStream fs = new FileStream(savePath, FileMode.Create);
        BinaryWriter writer = new BinaryWriter(fs);
        fs.Write(bytes, 0, bytes.Length);
        fs.Flush();
        fs.Close();
        fs.Dispose();
        www.Dispose();

        stopWatch.Stop();
        MyDebug.Log("下载完成,耗时:" + stopWatch.ElapsedMilliseconds);
    }
}
