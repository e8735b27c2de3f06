/// <summary>
/// Class StrDefine.
/// </summary>
public class StrDefine
{
	/// <summary>
	/// The g_ st r_ SIGNE d_ successful
	/// </summary>
	public static string G_STR_SIGNED_SUCCESS = "恭喜您签到成功!";
	/// <summary>
	/// The g_ st r_ monthc ard_ successful
	/// </summary>
	public static string G_STR_MONTHCARD_SUCCESS = "恭喜您成为超级月卡贵族!";
	/// <summary>
	/// The g_ st r_ monthc ard_ fail
	/// </summary>
	public static string G_STR_MONTHCARD_FAIL = "难道你不想成为一代传说吗？";
	/// <summary>
	/// The g_ st r_ firstc harge_ successful
	/// </summary>
	public static string G_STR_FIRSTCHARGE_SUCCESS = "恭喜您成为猎鱼高手中的一员大将!";
	/// <summary>
	/// The g_ st r_ firstc harge_ fail
	/// </summary>
	public static string G_STR_FIRSTCHARGE_FAIL = "一点点小钱可以发家致富哦！";
	/// <summary>
	/// The g_ st r_ v i p_ successful
	/// </summary>
	public static string G_STR_VIP_SUCCESS = "恭喜您成为VIP，领略海量特权!";
	/// <summary>
	/// The g_ st r_ di g_ successful
	/// </summary>
	public static string G_STR_DIG_SUCCESS = "恭喜您成功开采VIP专属矿洞!";
	/// <summary>
	/// The g_ st r_ di g_ charg e_ fail
	/// </summary>
	public static string G_STR_DIG_CHARGE_FAIL = "超低比例获得金币，错过不再来!";
	/// <summary>
	/// The g_ st r_ di g_ ope n_ fail
	/// </summary>
	public static string G_STR_DIG_OPEN_FAIL = "您还未成为VIP，无法开启海量特权!";
	/// <summary>
	/// The g_ st r_ di g_ ge t_ successful
	/// </summary>
	public static string G_STR_DIG_GET_SUCCESS = "今日矿洞已经没有任何金币了，明日再来!";
	/// <summary>
	/// The g_ st r_ mai l_ ge t_ successful
	/// </summary>
	public static string G_STR_MAIL_GET_SUCCESS = "恭喜您成功领取邮件!";
	/// <summary>
	/// The g_ st r_ sho p_ bu y_ successful
	/// </summary>
	public static string G_STR_SHOP_BUY_SUCCESS = "恭喜您购买金币成功!";
	/// <summary>
	/// The g_ st r_ sho p_ bu y_ fail
	/// </summary>
	public static string G_STR_SHOP_BUY_FAIL = "您未购买成功，请再接再厉!";
	/// <summary>
	/// The g_ st r_ userinfo_ lvgift_ successful
	/// </summary>
	public static string G_STR_USERINFO_LVGIFT_SUCCESS = "恭喜您成功开启阶段等级礼包!";
	/// <summary>
	/// The g_ st r_ userinfo_ ope n_ fail
	/// </summary>
	public static string G_STR_USERINFO_OPEN_FAIL = "";
	/// <summary>
	/// The g_ st r_ moneytre e_ applyforce_ successful
	/// </summary>
	public static string G_STR_MONEYTREE_APPLY_SUCCESS = "恭喜您签到成功!";
	/// <summary>
	/// The g_ st r_ moneytre e_ time
	/// </summary>
	public static string G_STR_MONEYTREE_TIME = "恭喜您的摇钱树结果了!";
	/// <summary>
	/// The g_ st r_ ba g_ clic k_ successful
	/// </summary>
	public static string G_STR_BAG_CLICKSELL_SUCCESS = "XXX道具出售价格XXX金币 ，确定，取消";
	/// <summary>
	/// The g_ st r_ ba g_ sel l_ successful
	/// </summary>
	public static string G_STR_BAG_SELL_SUCCESS = "恭喜您出售成功!";
	/// <summary>
	/// The g_ st r_ ba g_ compos e_ successful
	/// </summary>
	public static string G_STR_BAG_COMPOSE_SUCCESS = "恭喜您合成成功!";
	/// <summary>
	/// The g_ st r_ turntabl e_ ge t_ successful
	/// </summary>
	public static string G_STR_ZHUANPAN_GET_SUCCESS = "恭喜您成功抽中!";
	/// <summary>
	/// The g_ st r_ turntabl e_ ge t_ fail
	/// </summary>
	public static string G_STR_ZHUANPAN_GET_FAIL = "没有任何效果，无法点击!";
	/// <summary>
	/// The g_ st r_ clu b_ joi n_ successful
	/// </summary>
	public static string G_STR_CLUB_JOIN_SUCCESS = "恭喜您成功加入俱乐部!";
	/// <summary>
	/// The g_ st r_ clu b_ ou t_ successful
	/// </summary>
	public static string G_STR_CLUB_OUT_SUCCESS = "您已成功退出俱乐部!";
	/// <summary>
	/// The g_ st r_ clu b_ ge t_ successful
	/// </summary>
	public static string G_STR_CLUB_GET_SUCCESS = "恭喜您获得红包!";
	/// <summary>
	/// The g_ st r_ tas k_ ge t_ successful
	/// </summary>
	public static string G_STR_TASK_GET_SUCCESS = "恭喜您完成任务!";
	/// <summary>
	/// The g_ st r_ duobao c lick
	/// </summary>
	public static string G_STR_DUOBAO_CLICK = "您将投入XX奖券（中奖率X%）进行夺宝!";
	/// <summary>
	/// The g_ st r_ duoba o_ join
	/// </summary>
	public static string G_STR_DUOBAO_JOIN = "您已经成功参与夺宝!";
	/// <summary>
	/// The g_ st r_ exchange clic k
	/// </summary>
	public static string G_STR_EXCHANGE_CLICK = "兑换XXX奖品将需要XXX奖券，确定，取消!";
	/// <summary>
	/// The g_ st r_ exchange_ fail
	/// </summary>
	public static string G_STR_EXCHANGE_FAIL = "您的奖券不足，无法参与!";
	/// <summary>
	/// The g_ st r_ matc h_ sig nu p_ successful
	/// </summary>
	public static string G_STR_MATCH_SIGNUP_SUCCESS = "恭喜您报名成功!";
	/// <summary>
	/// The g_ st r_ matc h_ sig nu p_ tim e_ fail
	/// </summary>
	public static string G_STR_MATCH_SIGNUP_TIME_FAIL = "无法点击报名!";
	/// <summary>
	/// The g_ st r_ ran k_ ge t_ successful
	/// </summary>
	public static string G_STR_RANK_GET_SUCCESS = "恭喜您签到成功!";
	/// <summary>
	/// The g_ st r_ ran k_ tim e_ fail
	/// </summary>
	public static string G_STR_RANK_TIME_FAIL = "每日20:00~23.59可以领奖!";
	/// <summary>
	/// The g_ st r_ unto p
	/// </summary>
	public static string G_STR_RANK_UNTOP = "您未进入排名，不可领取大奖!";
	/// <summary>
	/// The g_ st r_ custo m_ servic e_ click
	/// </summary>
	public static string G_STR_CUSTOM_SERVICE_CLICK = "恭喜您复制信息成功!";
	/// <summary>
	/// The g_ st r_ l v_ u p_ successful
	/// </summary>
	public static string G_STR_LV_UP_SUCCESS = "恭喜您等级提升啦!";
	/// <summary>
	/// The g_ st r_ draw_ successful
	/// </summary>
	public static string G_STR_DRAW_SUCCESS = "动画显示!";
	/// <summary>
	/// The g_ st r_ equipment_ bu y_ successful
	/// </summary>
	public static string G_STR_EQUIPMENT_BUY_SUCCESS = "您太厉害了，赶紧装备上吧，横扫一切!";
	/// <summary>
	/// The g_ st r_ alm s_ ge t_ successful
	/// </summary>
	public static string G_STR_ALMS_GET_SUCCESS = "恭喜您领取成功!";
	/// <summary>
	/// The g_ st r_ ne w_ tas k_ ge t_ successful
	/// </summary>
	public static string G_STR_NEW_TASK_GET_SUCCESS = "恭喜您完成任务，领取海量奖励吧!";

	/// <summary>
	/// The g_ st r_ visito r_ log in_ successful
	/// </summary>
	public static string G_STR_VISITOR_LOGIN_SUCCESS = "恭喜您登录成功!";
	/// <summary>
	/// The g_ st r_ visito r_ log in_ fail
	/// </summary>
	public static string G_STR_VISITOR_LOGIN_FAIL = "无网络，请检查网络或应用网络设定!";
	/// <summary>
	/// The g_ st r_ q q_ log in_ successful
	/// </summary>
	public static string G_STR_QQ_LOGIN_SUCCESS = "恭喜您登录成功!";
	/// <summary>
	/// The g_ st r_ q q_ log in_ fail
	/// </summary>
	public static string G_STR_QQ_LOGIN_FAIL = "无网络，请检查网络或应用网络设定!";
	/// <summary>
	/// The g_ st r_ weixi n_ log in_ successful
	/// </summary>
	public static string G_STR_WEIXIN_LOGIN_SUCCESS = "恭喜您登录成功!";
	/// <summary>
	/// The g_ st r_ weixi n_ log in_ fail
	/// </summary>
	public static string G_STR_WEIXIN_LOGIN_FAIL = "无网络，请检查网络或应用网络设定!";
}
