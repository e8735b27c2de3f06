using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;
using XLua;
using JsonFx.Json;
using Umeng;



/// <summary>
/// Runs one round of a spot-the-difference level. It builds the level prefab, tracks found
/// differences in m_ResultDic, runs the countdown in Update and ends the round through LostGame or
/// ComplectGame. It also handles the freeze and auto-find props. This is the only comment for the
/// class.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class GameViews : MonoBehaviour
{
	/// <summary>
	/// Cached by the Instance getter on first access and reused after that.
	/// </summary>
	private static GameViews myInstance;
	/// <summary>
	/// 游戏区域
	/// </summary>
	public Transform m_Second_UI;
	/// <summary>
	/// 主题图片
	/// </summary>
	public GameObject m_GamePrefabParent,m_GamePrefab;
	/// <summary>
	/// 游戏模式
	/// </summary>
	[HideInInspector]
	int m_GameModleType;
	/// <summary>
	/// 查找数量
	/// </summary>
	[HideInInspector]
	public int m_FindNum = 5;
	/// <summary>
	/// 当前查找数量
	/// </summary>
	int m_CurrentFindNum;
	/// <summary>
	/// 查找结果字典
	/// </summary>
	public Dictionary<int,bool> m_ResultDic = new Dictionary<int, bool>();
	/// <summary>
	/// 时间条
	/// </summary>
	public Image m_TimeSlider;
	/// <summary>
	/// 已花费时间
	/// </summary>
	float m_UseTime;
	/// <summary>
	/// 游戏时间限制
	/// </summary>
	float m_GameMemoryTime = 30f,m_GameTime = 40f,m_AddTime = 10f,m_ReduceTime = 5f,m_IceTime = 20f;
	/// <summary>
	/// 游戏是否开始
	/// </summary>
	[HideInInspector]
	public bool isStartGame = false;
	/// <summary>
	/// 记住图片和查找图片
	/// </summary>
	[HideInInspector]
	public List<GameObject> m_TuOneDiffList = new List<GameObject>(),m_TuTwoDiffList = new List<GameObject>(),m_MemoryDiffList = new List<GameObject>();
	/// <summary>
	/// 是否是冰冻
	/// </summary>
	[HideInInspector]
	public bool m_IsIce = false;
	/// <summary>
	/// 已冰冻时间
	/// </summary>
	float m_IceUseTime;
	/// <summary>
	/// 停止游戏
	/// </summary>
	public GameObject m_StopGameObject;
	/// <summary>
	/// 道具数量
	/// </summary>
	public Text m_FindPropNum,m_IcePropNum;
	/// <summary>
	/// 冰冻效果
	/// </summary>
	public GameObject m_IceEffect;
	/// <summary>
	/// 冰冻按钮
	/// </summary>
	public GameObject m_IceBtn;
	/// <summary>
	/// 是否正在显示冰冻提示
	/// </summary>
	bool m_IceIsTip = false;
	/// <summary>
	/// 无查找时间
	/// </summary>
	int m_NoFindTime;
	/// <summary>
	/// 记忆模式类型
	/// </summary>
	int m_MemoryType = 1;
	/// <summary>
	/// 游戏是否开始倒计时
	/// </summary>
	public GameObject m_ReadyGo;
	/// <summary>
	/// 是否完成游戏
	/// </summary>
	bool m_ComplectSec;
	/// <summary>
	/// 控制音频播放
	/// </summary>
	public Transform m_AudioTransform;
	/// <summary>
	/// 是否显示放大镜
	/// </summary>
	public bool showFindEffect = false;

	/// <summary>
	/// The first read searches the scene with FindObjectOfType and caches the result. If no
	/// GameViews exists, the getter returns null. If the cached object is destroyed, Unity's null
	/// comparison is true, so the next read searches again.
	/// </summary>
	public static GameViews Instance{
		get{
			if(myInstance==null){
				myInstance = GameObject.FindObjectOfType(typeof(GameViews)) as GameViews;
			}
			return myInstance;
		}
	}
	/// <summary>
	/// The music clip name is the theme index plus one, so theme 0 plays "1".
	/// </summary>
	void startBgmAudio(){
		AudioManager.PlayBGM((ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()+1).ToString());
	}
	/// <summary>
	/// ReadyGo runs before the level is built, so isStartGame stays false and no time is counted
	/// until the 1.4s countdown ends. The NoFindOut coroutine then runs for as long as this
	/// component lives.
	/// </summary>
	void Start()
	{
		ControlsBase<SDKShowAds>.Instance.ShowBanner (true);
		startBgmAudio ();
		ControlsBase<PopDialogControl>.Instance.popSecPageDialog ("Effect_Seek/Prefab/Change_Mask_Open");
		BackButtonContrils.type = 5;
		ControlsBase<UserBaseInfoControl>.Instance.setIsGameBack (true);
		m_GameModleType = ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle ();
		ReadyGo ();
		CreateGamePrefab (ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme(),m_GameModleType,ControlsBase<UserBaseInfoControl>.Instance.getCurrentLevel ());
		RefreshPropNum ();
		StartCoroutine (NoFindOut ());
	}


	/// <summary>
	/// 游戏前准备
	/// </summary>
	public void ReadyGo(){
		AudioManager.PlayEffectAudio ("readygo", false, false);
		StopView (true);
		m_ReadyGo.SetActive (true);
		float t_countdown = 1.4f;
		ControlsBase<PopDialogControl>.Instance.popSecPageDialog ("Effect_Seek/Prefab/Text_Ani/Ready_GO_Ani");
		DOTween.Sequence().AppendInterval(t_countdown).AppendCallback(()=>{
			StopView (false);
			m_ReadyGo.transform.DOLocalMoveX(724f,0.5f).OnComplete(()=>{
				m_ReadyGo.SetActive (false);
				m_ReadyGo.transform.DOLocalMoveX(0f,0f);
			});
		});
	}
	/// <summary>
	/// 清理数据
	/// </summary>
	public void CleanData(){
		m_CurrentFindNum = 0;
		isStartGame = false;
		m_TimeSlider.fillAmount = 1f;
		m_UseTime = 0;
		m_MemoryType = 1;
		m_TuOneDiffList.Clear ();
		m_TuTwoDiffList.Clear ();
		m_MemoryDiffList.Clear ();

		m_IceIsTip = false;
		m_NoFindTime = 0;
		m_IsIce = false;
		m_IceEffect.SetActive (false);
		m_IceBtn.transform.Find ("cd").gameObject.SetActive (false);
		m_ComplectSec = false;

	}
	/// <summary>
	/// 游戏时间
	/// </summary>
	void Update(){
		if (isStartGame) {
			if (!m_IsIce) {
				m_UseTime += Time.deltaTime;
				// The threshold is 40 * 4 / 5 = 32s. Memory phase 1 resets m_UseTime at 30s, so
				// the freeze tip can only appear in phase 2 of that mode. isFirstIce is called
				// every frame past this point, but it shows its tip only while the stored flag is
				// still true.
				if (m_UseTime > m_GameTime * 4f / 5f) {
					isFirstIce ();
				}
				switch (m_GameModleType) {
				case GameModleType.MODLE_COMMON:
					if (m_UseTime < m_GameTime) {
						m_TimeSlider.fillAmount = 1f - m_UseTime / m_GameTime;
					} else {
						isStartGame = false;
						LostGame ();
					}
					break;
				case GameModleType.MODLE_COLOR:
					if (m_UseTime < m_GameTime) {
						m_TimeSlider.fillAmount = 1f - m_UseTime / m_GameTime;
					} else {
						isStartGame = false;
						LostGame ();
					}
					break;
				case GameModleType.MODLE_MEMORY:
					// Memory mode has two phases. Phase 1 shows TuOne for m_GameMemoryTime (30s).
					// When that runs out, the timer restarts at 0, phase 2 begins with the normal
					// 40s limit, and both images flip 180° about Y over 1s.
					if (m_MemoryType == 1) {
						if (m_UseTime < m_GameMemoryTime) {
							m_TimeSlider.fillAmount = 1f - m_UseTime / m_GameMemoryTime;
						} else {
							m_UseTime = 0;
							m_MemoryType = 2;
							// A 180° Y rotation mirrors the image, so the -1 X scale makes TuTwo
							// read the right way round once the flip ends.
							m_GamePrefab.transform.Find ("TuTwo").localScale = new Vector3 (-1, 1, 1);
							m_GamePrefab.transform.Find ("TuTwo").DORotate (new Vector3 (0f, 180f, 0f), 1f);
							m_GamePrefab.transform.Find ("TuOne").DORotate (new Vector3 (0f, 180f, 0f), 1f);
							// Visibility swaps 0.36s into the 1s flip, while the images are turned
							// edge-on.
							DOTween.Sequence ().AppendInterval (0.36f).AppendCallback (() => {
								m_GamePrefab.transform.Find ("TuOne").gameObject.SetActive (false);
								m_GamePrefab.transform.Find ("TuTwo").gameObject.SetActive (true);
							});

						}
					} else if (m_MemoryType == 2) {
						if (m_UseTime < m_GameTime) {
							m_TimeSlider.fillAmount = 1f - m_UseTime / m_GameTime;
						} else {
							isStartGame = false;
							LostGame ();
						}
					}

					break;
				default:
					break;
				}
			} else {
				// Counts the freeze down from m_IceTime. The "####" format rounds to a whole
				// number and shows nothing for values that round to 0. At 0 or below the freeze
				// ends, and the clock resumes on the next frame.
				m_IceUseTime -= Time.deltaTime;
				m_IceBtn.transform.Find ("cd").Find ("Text").GetComponent<Text> ().text = m_IceUseTime.ToString ("####");
				if (m_IceUseTime <= 0) {
					m_IsIce = false;
					m_IceEffect.SetActive (false);
					m_IceBtn.transform.Find ("cd").gameObject.SetActive (false);
				}
			}
		}

	}

	/// <summary>
	/// Sends the analytics start event only when channel_type is 1. It clears the old level,
	/// records the attempt as not complete and takes one health. It then loads
	/// "Theme/{theme+1}/{mode}/GamePrefab/{theme+1}-{model}-{level+1}", so theme 0, level 2 loads
	/// ".../1-{model}-3". The new instance replaces m_GamePrefab, which Update and the memory flip
	/// use.
	/// </summary>
	void CreateGamePrefab(int theme,int model,int level){
		if (AppConst.channel_type == 1) {
			GA.StartLevel (theme+"-"+model+"-"+level);
		}
		Debug.Log(theme+"-"+model+"-"+level);
		CleanLevelPrefab ();
		setLastPlayRecord (theme, model, level,0);
		ControlsBase<UserBaseInfoControl>.Instance.AddHealth (-1);
		MyDebug.Log("isReduce:"+ControlsBase<HealthTimeControl>.Instance.getIsReduce());
		if(ControlsBase<UserBaseInfoControl>.Instance.getHealthNum()==(LocalDataDefine.LOCAL_KEY_HEALTH_UP - 1)
			&& !ControlsBase<HealthTimeControl>.Instance.getIsReduce()){
		}
		GameObject t_go = GameObject.Instantiate(ResourcesLoad.Load("Theme/"+(theme+1).ToString()+"/"+getModelStr(model)+"/GamePrefab/"+(theme+1).ToString()+"-"+model+"-"+(level+1).ToString()),Vector3.zero,Quaternion.identity) as GameObject;
		t_go.SetActive(true);
		t_go.transform.SetParent (m_GamePrefabParent.transform, false);
		t_go.transform.localScale = Vector3.one;
		t_go.transform.localPosition = new Vector3 (0,86,0);
		m_GamePrefab = t_go;
	}
	/// <summary>
	/// 获取模式文本
	/// </summary>
	/// <param name="model">Model.</param>
	string getModelStr(int model){
		string t_return = "common";
		//common
		if (model == GameModleType.MODLE_COMMON) {
			t_return = "common";
		}
		//color
		if (model == GameModleType.MODLE_COLOR) {
			t_return = "color";
		}
		//memory
		if (model == GameModleType.MODLE_MEMORY) {
			t_return = "memory";
		}
		return t_return;
	}
	/// <summary>
	/// 查找成功
	/// </summary>
	public void FindSure(int type){
		AudioManager.PlayEffectAudio ("sure", false, false);
		m_NoFindTime = 0;
		m_CurrentFindNum++;
		AddTime ();
		FindBtnChange (type);
		isComplectGame();
	}

	/// <summary>
	/// 查找错误
	/// </summary>
	public void FindError ()
	{
		AudioManager.PlayEffectAudio ("clickerror", false, false);
		m_GamePrefabParent.transform.DOShakePosition (0.5f, 1f);
		m_GamePrefabParent.transform.DOShakePosition (0.5f, new Vector3(7,7, 0));
		DOTween.Sequence().AppendInterval(0.5f).AppendCallback(()=>{
			m_GamePrefabParent.transform.GetComponent<RectTransform>().anchoredPosition = Vector2 .zero;
		});
		ReduceTime ();
		if (GameSet.m_gameShakeState) {
			Handheld.Vibrate ();
		}
	}
	/// <summary>
	/// 查找按钮变化
	/// </summary>
	void FindBtnChange(int type){
		if (m_GameModleType == GameModleType.MODLE_COMMON || m_GameModleType == GameModleType.MODLE_COLOR) {
			AddFindOut (m_TuOneDiffList [type].transform,type);
			AddFindOut (m_TuTwoDiffList [type].transform,type);
		} else if (m_GameModleType == GameModleType.MODLE_MEMORY) {
			AddFindOut (m_MemoryDiffList [type].transform,type);
		}
	}
	/// <summary>
	/// 是否完成游戏
	/// </summary>
	public void isComplectGame(){
		if (m_CurrentFindNum == m_FindNum - 1) {
			string t_aniName = "Good_Job_Ani";
			switch (Random.Range (0, 3)) {
			case 0:
				t_aniName = "Good_Job_Ani";
				break;
			case 1:
				t_aniName = "Well_Done_Ani";
				break;
			case 2:
				t_aniName = "You_Got_It_Ani";
				break;
			}
			ControlsBase<PopDialogControl>.Instance.popSecPageDialog ("Effect_Seek/Prefab/Text_Ani/"+t_aniName);
		}
		if (m_CurrentFindNum >= m_FindNum) {
			ComplectGame();
		}
	}

	/// <summary>
	/// 增加时间
	/// </summary>
	void AddTime(){
		if (m_IsIce) {
			return;
		}
		if (m_UseTime - m_AddTime < 0) {
			m_UseTime = 0;
		} else {
			m_UseTime -= m_AddTime;	
		}
	}
	/// <summary>
	/// 减少时间
	/// </summary>
	void ReduceTime(){
		if (m_IsIce) {
			return;
		}
		m_UseTime += m_ReduceTime;
	}
	/// <summary>
	/// 失败
	/// </summary>
	public void LostGame(){
		if (!m_ComplectSec) {
			m_ComplectSec = true;
			isStartGame = false;
			m_TimeSlider.fillAmount = 0;
			AudioManager.PlayEffectAudio ("lost", false, false);
			if (AppConst.channel_type == 1) {
				Umeng.GA.FailLevel(ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()+"-"+ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle()+"-"+ControlsBase<UserBaseInfoControl>.Instance.getCurrentLevel());
			}
			ControlsBase<SDKShowAds>.Instance.isShowAds(3);
			ControlsBase<PopDialogControl>.Instance.popSecPageDialog ("Effect_Seek/Prefab/Text_Ani/Time_Up_Ani");
			DOTween.Sequence().AppendInterval(1f).AppendCallback(()=>{
				ControlsBase<PopDialogControl>.Instance.popSecPageDialog ("Prefab/Game/Result_lose");
			});
			UnityAdsControl.Instance.showAds ();
		}
	}
	/// <summary>
	/// 结束游戏
	/// </summary>
	public void ComplectGame(){
		if (!m_ComplectSec) {
			m_ComplectSec = true;
			isStartGame = false;
			setLastPlayRecord (ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme (), ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle (), ControlsBase<UserBaseInfoControl>.Instance.getCurrentLevel (),1);
			if (AppConst.channel_type == 1) {
				Umeng.GA.FinishLevel(ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()+"-"+ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle()+"-"+ControlsBase<UserBaseInfoControl>.Instance.getCurrentLevel());
			}
			if(AppConst.channel_type == 1){
				ControlsBase<SDKShowAds>.Instance.ShowAds(2,0);
			}
			DOTween.Sequence().AppendInterval(0.7f).AppendCallback(()=>{
				AudioManager.PlayEffectAudio ("win", false, false);
				ControlsBase<PopDialogControl>.Instance.popSecPageDialog ("Prefab/Game/Result_win");
				ControlsBase<DataControl>.Instance.LocalInfoAddLevle ();
				UnityAdsControl.Instance.showAds ();
			});
		}
	}
	/// <summary>
	/// 帮找一个
	/// </summary>
	public void HelpFind(){
		if (!ControlsBase<UserBaseInfoControl>.Instance.FindPropIsEnough()) {
			if (m_ComplectSec) {
				return;
			}
			if (AppConst.channel_type == 2) {
				ControlsBase<PopDialogControl>.Instance.popSecPageDialog ("Prefab/Shop/findshop");
			}
			ControlsBase<SDKShowAds>.Instance.ShowAds(5,2);
			return;
		}
		int t_im_find = -1;
		foreach(KeyValuePair<int,bool> va in m_ResultDic){
			if(!va.Value){
				t_im_find = va.Key;
				break;
			}
		}
		if (t_im_find == -1) {
			return;
		}
		if(m_GameModleType == GameModleType.MODLE_MEMORY && m_MemoryType == 1){   //记忆模式中阅读期间无法提示
			return;
		}
		// showFindEffect adds the magnifier to the markers spawned just below. DiffClick then sets
		// it false before FindSure, so the markers FindSure spawns for the same difference appear
		// without a magnifier.
		showFindEffect = true;
		if (m_GameModleType == GameModleType.MODLE_COMMON || m_GameModleType == GameModleType.MODLE_COLOR) {
			AddFindOut (m_TuOneDiffList [t_im_find].transform,t_im_find);
			AddFindOut (m_TuTwoDiffList [t_im_find].transform,t_im_find);
		} else if (m_GameModleType == GameModleType.MODLE_MEMORY) {
			AddFindOut (m_MemoryDiffList [t_im_find].transform,t_im_find);
		}
		DiffClick (t_im_find);
		ControlsBase<UserBaseInfoControl>.Instance.AddFindProp(-1);
		RefreshPropNum ();
		AudioManager.PlayEffectAudio ("find", false, false);
		Umeng.GA.Use("find",1,0);
	}


	/// <summary>
	/// 添加查找效果
	/// </summary>
	public void AddFindOut(Transform findout,int type){
		GameObject t_im_go = GameObject.Instantiate(ResourcesLoad.Load ("Prefab/Effect/FindOut_"+(type+1).ToString()),Vector3.zero,Quaternion.identity)as GameObject; 
		t_im_go.transform.SetParent(findout.parent, false);
		t_im_go.transform.localPosition = findout.localPosition;
		if (showFindEffect) {
			DOTween.Sequence().AppendInterval(0.4f).AppendCallback(()=>{
				GameObject t_im_go1 = GameObject.Instantiate(ResourcesLoad.Load ("Effect/Prefab/Magnifier_Effect_01"),Vector3.zero,Quaternion.identity)as GameObject; 
				t_im_go1.transform.SetParent(findout.parent, false);
				t_im_go1.transform.localPosition = findout.localPosition;
			});
		}
	}
	/// <summary>
	/// 添加查找错误
	/// </summary>
	public void AddFindError(Transform findError,Vector2 vec){
		GameObject goItem = GameObject.Instantiate (ResourcesLoad.Load ("Prefab/Effect/Error"), Vector3.zero, Quaternion.identity) as GameObject;
		goItem.transform.SetParent (findError, false);
		int _x = Screen.width / 2;
		int _y = Screen.height / 2;
		MyDebug.Log("x:"+Screen.width/2+"y:"+Screen.height/2);

		goItem.transform.localPosition = new Vector3 ((vec.x - _x)*720/Screen.width,(vec.y-_y)*720/Screen.width,0);
		DOTween.Sequence().AppendInterval(0.3f).AppendCallback(()=>{
			GameObject.Destroy(goItem);
		});

	}
	/// <summary>
	/// 冰冻
	/// </summary>
	public void IceTime(){
		if (m_IsIce) {
			return;
		}
		if (!ControlsBase<UserBaseInfoControl>.Instance.IcePropIsEnough()) {
			if (AppConst.channel_type == 2) {
				ControlsBase<PopDialogControl>.Instance.popSecPageDialog ("Prefab/Shop/iceshop");
			}
			ControlsBase<SDKShowAds>.Instance.ShowAds(5,3);
			return;
		}
		m_IsIce = true;
		m_IceUseTime = m_IceTime;
		AudioManager.PlayEffectAudio ("ice", false, false);
		ControlsBase<UserBaseInfoControl>.Instance.AddIceProp(-1);
		RefreshPropNum ();
		m_IceEffect.SetActive (true);
		m_IceEffect.GetComponent<Image> ().fillAmount = 0;
		m_IceEffect.GetComponent<Image>().DOFillAmount(1,2.5f);
		m_IceBtn.transform.Find ("cd").GetComponent<Image>().fillAmount = 1;
		m_IceBtn.transform.Find ("cd").gameObject.SetActive (true);
		m_IceBtn.transform.Find ("cd").GetComponent<Image>().DOFillAmount(0,m_IceTime).SetEase(Ease.Linear);
		Umeng.GA.Use("ice",1,0);
	}
	/// <summary>
	/// 不同处点击
	/// </summary>
	public void DiffClick(int type){
		if (!m_ResultDic [type]) {
			showFindEffect = false;
			m_ResultDic [type] = true;
			FindSure (type);
		} else {
			FindError ();
		}
	}

	/// <summary>
	/// 显示停止界面
	/// </summary>
	public void ShowStopView(bool isShow){
		isStartGame = !isShow;
		m_StopGameObject.SetActive (isShow);
	}
	/// <summary>
	/// 暂停游戏
	/// </summary>
	public void StopView(bool isShow){
		isStartGame = !isShow;
	}
	/// <summary>
	/// 重玩
	/// </summary>
	public void RePalyGame(){
		CleanData ();
		CleanLevelPrefab ();
		m_GameModleType = ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle ();
		CreateGamePrefab (ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme(),m_GameModleType,ControlsBase<UserBaseInfoControl>.Instance.getCurrentLevel ());
		if (!isFirstMode()) {
			ReadyGo ();
		}
	}
	/// <summary>
	/// Called when a first-time guide closes. It hides the stop overlay, then starts the countdown
	/// that isFirstMode held back.
	/// </summary>
	public void FirstModeTipBack(){
		ShowStopView (false);
		ReadyGo ();
	}

	/// <summary>
	/// 是否以前玩过
	/// </summary>
	public bool isFirstMode(){
		if (Util.Singleton<LocalDataManager>.Instance.getBoolValue (LocalDataDefine.LOCAL_KEY_COLOR, true)&&ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle()==GameModleType.MODLE_COLOR) {
			Util.Singleton<LocalDataManager>.Instance.setBoolValue (LocalDataDefine.LOCAL_KEY_COLOR, false);
			ControlsBase<PopDialogControl>.Instance.popSecPageDialog ("Prefab/Guild/colorGuildTip");
			ShowStopView (true);
			return true;
		} else if (Util.Singleton<LocalDataManager>.Instance.getBoolValue (LocalDataDefine.LOCAL_KEY_MEMORY, true)&&ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle()==GameModleType.MODLE_MEMORY) {
			Util.Singleton<LocalDataManager>.Instance.setBoolValue (LocalDataDefine.LOCAL_KEY_MEMORY, false);
			ControlsBase<PopDialogControl>.Instance.popSecPageDialog ("Prefab/Guild/memoryGuildTip");
			ShowStopView (true);
			return true;
		}  else {
			return false;
		}
	}
	/// <summary>
	/// 是否是第一次玩冰冻
	/// </summary>
	public void isFirstIce(){
		if (Util.Singleton<LocalDataManager>.Instance.getBoolValue (LocalDataDefine.LOCAL_FIRSTPLAYICE, true)) {
			Util.Singleton<LocalDataManager>.Instance.setBoolValue (LocalDataDefine.LOCAL_FIRSTPLAYICE, false);
			ControlsBase<PopDialogControl>.Instance.popSecPageDialog ("Prefab/Guild/IcePropTip");
			ShowStopView (true);
		}
	}

	/// <summary>
	/// 下一关游戏
	/// </summary>
	public void NextLevleGame(){
		ControlsBase<UserBaseInfoControl>.Instance.setCurrentLevel (ControlsBase<UserBaseInfoControl>.Instance.getCurrentLevel ()+1);
		if (ControlsBase<UserBaseInfoControl>.Instance.getCurrentLevel () < ControlsBase<DataControl>.Instance.GetInfoLevel (ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme(), ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle ())) {
			RePalyGame ();
		}
	}

	/// <summary>
	/// 清理主题
	/// </summary>
	public void CleanLevelPrefab(){
		RectTransform[] _Transforms = m_GamePrefabParent.GetComponentsInChildren<RectTransform>();
		foreach (RectTransform item in _Transforms)
		{
			//进行删除非列表预设个体
			if (item.name!= "Game_Prefab")
				GameObject.Destroy(item.gameObject);
		}
	}
	/// <summary>
	/// 刷新道具数量
	/// </summary>
	public void RefreshPropNum(){
		m_FindPropNum.text = ControlsBase<UserBaseInfoControl>.Instance.getFIndPropNum ().ToString ();
		m_IcePropNum.text = ControlsBase<UserBaseInfoControl>.Instance.getIcePropNum ().ToString ();
	}
	/// <summary>
	/// 显示商店界面
	/// </summary>
	public void Showshop(){
		ControlsBase<PopDialogControl>.Instance.popSecPageDialog ("Prefab/Shop/shop");
	}
	/// <summary>
	/// 显示道具提示
	/// </summary>
	public void ShowPropTip(int type){
		if (!GameSet.m_gameTipState) {
			return;
		}
		string t_tipPath = "Prefab/Game/IceTip"+ControlsBase<UserBaseInfoControl>.Instance.getLanguage();
		if (type == 1) {
			t_tipPath = "Prefab/Game/IceTip"+ControlsBase<UserBaseInfoControl>.Instance.getLanguage();
		}
		if (type == 2) {
			t_tipPath = "Prefab/Game/FindTip"+ControlsBase<UserBaseInfoControl>.Instance.getLanguage();
		}
		GameObject t_go = GameObject.Instantiate (ResourcesLoad.Load (t_tipPath))as GameObject; 
		t_go.transform.SetParent(m_GamePrefabParent.transform, false);
		// Only find counts 3 to 6 move the find tip; any other count leaves it at the prefab's own
		// position.
		if (type == 2) {
			switch (m_FindNum) {
			case 6:
				t_go.transform.localPosition = new Vector3 (-286, -549, 0);
				break;
			case 5:
				t_go.transform.localPosition = new Vector3 (-286, -410, 0);
				break;
			case 4:
				t_go.transform.localPosition = new Vector3 (-286, -260, 0);
				break;
			case 3:
				t_go.transform.localPosition = new Vector3 (-286, -115, 0);
				break;
			}

		}
		if (type == 2) {
			ShowPropFindShake ();
		}
	}
	/// <summary>
	/// 不同处抖动
	/// </summary>
	public void ShowPropFindShake(){
	}

	/// <summary>
	/// 复活游戏
	/// </summary>
	public void ReviveGame(){
		m_UseTime = 0;
		isStartGame = true;
		m_ComplectSec = false;
	}

	/// <summary>
	/// 设置最后玩游戏的记录
	/// </summary>
	public void setLastPlayRecord(int theme,int model,int level,int isComplect){
		LastPlayRecord t_im_last = new LastPlayRecord ();
		t_im_last.theme = theme;
		t_im_last.model = model;
		t_im_last.level = level;
		t_im_last.iscomplect = isComplect;
		ControlsBase<UserBaseInfoControl>.Instance.setLastPlayRecord (t_im_last);
		Util.Singleton<SaveDataManager>.Instance.SaveLastPlayRecord ();
	}

	/// <summary>
	/// 超时未查找出来
	/// </summary>
	IEnumerator NoFindOut(){
		while (true) {
			yield return new WaitForSeconds (1f);
			if (m_GameModleType == GameModleType.MODLE_MEMORY && m_MemoryType == 1) {
				continue;
			}
			m_NoFindTime += 1;
			if (m_NoFindTime > 13) {
				m_NoFindTime = 0;
				ShowPropTip (2);
			}
		}
	}
}
