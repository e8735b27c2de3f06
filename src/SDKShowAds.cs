/*
 * Sends ad requests to the Android activity through Unity's Java bridge, only when
 * AppConst.channel_type is 1; on other channels every method returns without doing anything.
 * ShowAds calls the activity's showMyAd with the id and type as strings, and ShowBanner calls
 * showBanner. isShowAds counts events per ad id in the user's ad record and shows an ad only on
 * every Nth occurrence.
 */
using UnityEngine;

public class SDKShowAds : ControlsBase<SDKShowAds> 
{
    public void ShowAds(int id,int type) 
    {
        if (AppConst.channel_type != 1)
            return;
        if (AppConst.channel_type == 1)
        {
            // UnityPlayer.currentActivity is the running Android activity; the using blocks
            // release the Java references after the call.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("showMyAd", id.ToString(), type.ToString());
                }
            }

        }
    }


    public void ShowBanner(bool isGame) 
    {
        if (AppConst.channel_type != 1)
            return;
        // isGame true sends "0" to the activity, false sends "1".
        string type = "0";
        if (isGame)
        {
            type = "0";
        }
        else
        {
            type = "1";
        }
        if (AppConst.channel_type == 1)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("showBanner",type);
                }
            }
        }
    }

    public void isShowAds(int id) 
    {
        if (AppConst.channel_type != 1)
            return;
        // Each counter is incremented before the check, so for id 3 the 1st failure shows nothing
        // and the 2nd shows an ad; ids 4 and 6 fire every 3rd time, 7 every 4th, 8 every 5th, and
        // any other id does nothing.
        switch (id)
        {
            case 3:
                ControlsBase<UserBaseInfoControl>.Instance.GetAdsRecord().failtimes += 1;
                if (ControlsBase<UserBaseInfoControl>.Instance.GetAdsRecord().failtimes % 2 == 0)
                {
                    this.ShowAds(id, 0);
                }
                break;
            case 4:
                ControlsBase<UserBaseInfoControl>.Instance.GetAdsRecord().clickboxtimes += 1;
                if (ControlsBase<UserBaseInfoControl>.Instance.GetAdsRecord().clickboxtimes % 3 == 0)
                {
                    this.ShowAds(id, 0);
                }
                break;
            case 6:
                ControlsBase<UserBaseInfoControl>.Instance.GetAdsRecord().halltimes += 1;
                if (ControlsBase<UserBaseInfoControl>.Instance.GetAdsRecord().halltimes % 3 == 0)
                {
                    this.ShowAds(id, 0);
                }
                break;
            case 7:
                ControlsBase<UserBaseInfoControl>.Instance.GetAdsRecord().themetimes += 1;
                if (ControlsBase<UserBaseInfoControl>.Instance.GetAdsRecord().themetimes % 4 == 0)
                {
                    this.ShowAds(id, 0);
                }
                break;
            case 8:
                ControlsBase<UserBaseInfoControl>.Instance.GetAdsRecord().pausetimes += 1;
                if (ControlsBase<UserBaseInfoControl>.Instance.GetAdsRecord().pausetimes % 5 == 0)
                {
                    this.ShowAds(id, 0);
                }
                break;
        }

    }


}
