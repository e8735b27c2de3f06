/*
 * Sends a signed JSON version check by POST and sends the app on according to the command code in
 * the reply. Init fills an HttpRequestHead, signs it and sends it, and BestHTTP later calls
 * OnRequestFinished with the result. That callback parses the body into HttpResponseHead and then
 * goes to login, starts an update, opens a download page, or shows a dialog whose close quits the
 * app. A non-200 or missing response goes straight to login.
 */
using System;
using UnityEngine;
using UI;
using UI.Alert;
using Engine;
using BestHTTP;
using System.Text;

/// <summary>
/// Class HttpClient
/// </summary>
public class HttpClient
{
	[Serializable]
	public class GatewayList
	{
		public string gateway_ip; // ip
		public int gateway_port; // 端口
		public int enter_param;
	}

	[Serializable]
	public class UpdateInfo
	{
		public string versionCode; // app最新版本
		public string downloadServer; // 下载地址
		public string features; // 此昼月街更新内容
		public string channelId; // 渠道
		public int isForce; // 1：强制更新   0：普通更新
	}


	public class HttpResponseHead
	{
		public int cmd;
		public string app_desc;
		public string error;
		public UpdateInfo updateInfo;//如果有的话此字段有效
	}

	public class HttpRequestHead
	{
		//请求子游戏列表
		public string cmd;
		//版本号
		public string versionCode;
		//渠道
		public string channelId;
		//设备唯一标识
		public string machineCode;
		//key
		public string appKey;
		//验签
		public string sign;
	}

	// Use this for initialization
	public void Init(string url)
	{
		// The request is a POST whose completion, success or failure, is delivered to
		// OnRequestFinished.
		HTTPRequest request = new HTTPRequest (new Uri (url),
			HTTPMethods.Post,
			OnRequestFinished);

		HttpRequestHead httpRequestHead = new HttpRequestHead ();
		httpRequestHead.cmd = "1001";
		httpRequestHead.versionCode = AppInit.m_data.fish_version;
		httpRequestHead.channelId = AppConst.channel_id;
		httpRequestHead.machineCode = SystemInfo.deviceUniqueIdentifier;
		httpRequestHead.appKey = AppConst.appKey;
		// The signed string lists the same fields that are sent, in alphabetical key order,
		// followed by a constant suffix, and the MD5 is uppercased. Changing a sent field without
		// changing this string in the same way makes the signature no longer match the body.
		httpRequestHead.sign = SystemManager.EncryptByMD5 ("appKey=" + AppConst.appKey + "&channelId=" + AppConst.channel_id + "&cmd=1001&machineCode=" + SystemInfo.deviceUniqueIdentifier + "&versionCode=" + AppInit.m_data.fish_version + "APP_SIGN_SECRET").ToUpper ();
		// The body is the JsonUtility serialization of the head's public fields, encoded as UTF-8.
		request.RawData = UTF8Encoding.UTF8.GetBytes (JsonUtility.ToJson (httpRequestHead)); 
		request.SetHeader ("Content-Type", "application/json");
		MyDebug.Log ("Request:>>>>>>>>>>>>>>>>>>>>>>>>>>>>>" + request);
		request.Send(); // 发送请求

		MyDebug.Log ("1001Time1::" + Time.time);
	}

	/// <summary>
	/// Reads the channel through JNI by calling getChannelId on the current Android activity. The
	/// using blocks release both Java references.
	/// </summary>
	public string getChannelId()
	{
		string channelId = string.Empty;
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				//调用SDK的具有返回参数的静态方法
				channelId = currentActivity.Call<string>("getChannelId");
			}
		}
		return channelId;
	}

	void OnRequestFinished(HTTPRequest request, HTTPResponse response)
	{
		// Only a non-null response with status 200 is parsed. A failed request, which gives a null
		// response, falls to the login branch.
		if (response != null && response.StatusCode == 200) {
			MyDebug.Log("1001Time2::" + Time.time);
			try {
				HttpResponseHead tmpHead = JsonUtility.FromJson<HttpResponseHead> (TextUtil.DataToData(response.DataAsText));
				// Code 1001 and any unlisted code both show a dialog that quits the app on close.
				if (tmpHead.cmd == 1001) {
					PopDialogControl.Callback onBackClose = () => {
						Application.Quit ();
					};
					ControlsBase<PopDialogControl>.Instance.popTipsDialog ("停服", onBackClose, null, false);
				} else if (tmpHead.cmd == 1002) {
					ViewBase<UpdateViews>.Instance.ToLogin ();
				} else if (tmpHead.cmd == 1003) {
					// Code 1003 requires updateInfo. If it is null, the exception is caught below
					// and ends in the quit dialog. When isForce is 0 the user may update or go to
					// login; any other value records the new version and updates at once.
					if(tmpHead.updateInfo.isForce == 0){
						PopDialogControl.Callback onBackClose1 = () => {
							AppInit.m_data.fish_version = tmpHead.updateInfo.versionCode;
							ViewBase<UpdateViews>.Instance.ToUpdate (tmpHead.updateInfo.downloadServer);
						};
						PopDialogControl.Callback onBackClose2 = () => {
							ViewBase<UpdateViews>.Instance.ToLogin ();
						};
						ControlsBase<PopDialogControl>.Instance.popTipsDialog ("发现新版本：" + tmpHead.updateInfo.features, onBackClose1, onBackClose2, false);
					}else{
						AppInit.m_data.fish_version = tmpHead.updateInfo.versionCode;
						ViewBase<UpdateViews>.Instance.ToUpdate (tmpHead.updateInfo.downloadServer);
					}
				} else if (tmpHead.cmd == 1004) {
					PopDialogControl.Callback onBackClose = () => {
						Application.Quit ();
					};
					ControlsBase<PopDialogControl>.Instance.popTipsDialog ("服务器错误", onBackClose, null, false);
				} else if (tmpHead.cmd == 1005) {
					PopDialogControl.Callback onBackClose1 = () => {
						// Both callbacks open the same download address, so either dialog button
						// leads there.
						Application.OpenURL (tmpHead.updateInfo.downloadServer);
					};
					PopDialogControl.Callback onBackClose2 = () => {
						Application.OpenURL (tmpHead.updateInfo.downloadServer);
					};
					ControlsBase<PopDialogControl>.Instance.popTipsDialog ("发现新版本：" + tmpHead.updateInfo.features, onBackClose1, onBackClose2, false);
				} else {
					PopDialogControl.Callback onBackClose = () => {
						Application.Quit ();
					};
					ControlsBase<PopDialogControl>.Instance.popTipsDialog ("停服", onBackClose, null, false);
				}
			} catch(Exception e) {
				// Any parse or handling error is logged and then ends in a dialog that quits the
				// app.
				MyDebug.LogError("接收error"+e);
				PopDialogControl.Callback onBackClose = () => {
					Application.Quit ();
				};
				ControlsBase<PopDialogControl>.Instance.popTipsDialog ("接收error", onBackClose, null, false);
			}
		} else {
			// A failed check goes on to login, as when offline.
			ViewBase<UpdateViews>.Instance.ToLogin ();
		}
	}
}
