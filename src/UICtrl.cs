/*
 * Drives the in-game canvas: the head and score counters, the pause and settings buttons, the
 * game-over screen with its last-words entry, rewarded video ads, and two screenshot-and-share
 * flows. Awake and Start resolve child objects and sibling components by hierarchy name and load
 * digit and toggle sprites from Resources, so the public methods that UI buttons call assume both
 * have run. Much state is shared with LayoutCtrl: this class reads its score and drop counts, sets
 * its audio and ad flags, and calls Restart, ShowRestart and GetAdAssist on it, while the public
 * m_isPause flag is left for other code to read. Screenshots are taken in coroutines after the
 * frame is drawn, saved as PNG under the persistent data path, and handed to ShareSDK, whose
 * callbacks take down the waiting overlay. Update only drives the snap-scrolling carousel of three
 * share frames.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Expects its parent to carry AudioMgr and CanvasMgr and to hold siblings named GridParent,
/// Confirm, CallbackUI and LastWordsParent, all found by these names.
/// </summary>
public class UICtrl : MonoBehaviour 
{
	/// <summary>
	/// Reference canvas size, which ScreenshotInside divides by to scale the share-frame crop to
	/// the real screen resolution.
	/// </summary>
	private const float m_ScreenWidth = 750f, m_ScreenHeight = 1334f;
	/// <summary>
	/// m_FixedDis is the horizontal distance from the carousel center at which a frame reaches its
	/// smallest scale and darkest mask, and m_MinScale and m_MinAlpha are those limits, as
	/// OnScrollChange applies them.
	/// </summary>
	private const float m_MinAlpha = 0.5f, m_MinScale = 0.85f, m_FixedDis = 580F;
	/// <summary>
	/// Units per frame, not per second: MoveFrameTarget does not scale it by deltaTime, so the snap
	/// speed follows the frame rate.
	/// </summary>
	private const float m_ScrollSpeed = 20f;
	/// <summary>
	/// Frame size at the 750 by 1334 reference; ScreenshotInside scales it to the screen to crop
	/// one share frame.
	/// </summary>
	private const float m_FrameWidth = 534f, m_FrameHeight = 765f; //Including Border
	/// <summary>
	/// Passed to Vungle.init on each PlayVungle call.
	/// </summary>
	private const string m_VungleID = "YOUR_VUNGLE_APP_ID";
	/// <summary>
	/// Used as the title link of shared content in ScreenShotShare.
	/// </summary>
	private const string m_AndroidURL = "https://play.google.com/store/apps/details?id=com.talvavia.clamp";
	private const string m_IPhoneURL = "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=1169838529&pageNumber=0&sortOrdering=2&type=Purple+Software&mt=8";
	/// <summary>
	/// Start sets this through InitShareInside, and several methods then use it without a lookup of
	/// their own.
	/// </summary>
	LayoutCtrl m_layoutCtrl;
	AudioMgr m_AudioMgr;
	CanvasMgr m_CanvasMgr;
	private Transform HeadTran;

	/// <summary>
	/// Two-digit counter images under Head, found together on the first call of either Refresh
	/// method.
	/// </summary>
	private Image m_Hero0Num01;
	private Image m_Hero0Num02;
	private Image m_Hero1Num03;
	private Image m_Hero1Num04;
	
	StraightCtrl m_StraightCtrl;
	BezierCtrl m_BezierCtrl;
	/// <summary>
	/// Pool of five item icons that fly from a hero toward a counter; index i is the child named i
	/// under Clothes, and the five slots bound how many ShowPackClothes can launch.
	/// </summary>
	private Transform[] m_GetClotheTran = new Transform[5];
	private Image[] m_GetClotheImg = new Image[5];
	private RectTransform[] m_GetClotheRecT = new RectTransform[5];
	/// <summary>
	/// Targets used when bHero0 is true or false, read from DestVec0 and DestVec1 in Start.
	/// </summary>
	private Vector3 m_Dest0Vec = new Vector3(0f, 0f, 0f);
	private Vector3 m_Dest1Vec = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Fan offsets from the launch point, left to right: x runs -160, -100, 0, 100, 160 and y dips
	/// from -40 to -120 at the middle. ShowPackClothes picks a subset by item count and scales each
	/// by a random factor of 0.5 to 1.
	/// </summary>
	private Vector3 m_PackRelaPos0 = new Vector3(-160f, -40f, 0f);
	private Vector3 m_PackRelaPos1 = new Vector3(-100f, -100f, 0f);
	private Vector3 m_PackRelaPos2 = new Vector3(0f, -120f, 0f);  
	private Vector3 m_PackRelaPos3 = new Vector3(100f, -100f, 0f);
	private Vector3 m_PackRelaPos4 = new Vector3(160f, -40f, 0f);

	private InputField m_InputField;
	private Transform m_LastTran, m_Sensitive;
	private Transform m_NumFont;
	/// <summary>
	/// True while the last-words panel is open; StringLength updates the character counter only
	/// then.
	/// </summary>
	private bool m_isShowLastWord;
	/// <summary>
	/// Press count of the last-words toggle in the pause menu; PressLast shows or hides the barrage
	/// by its parity.
	/// </summary>
	private int m_LastWordNum;

	private Transform m_Music, m_Loud, m_LastPause, m_ConnectPause;
	private Sprite m_MusicOver, m_MusicBlue, m_LoudOver, m_LoudBlue;
	private Sprite m_LastWordOver, m_LastWordBlue;

	/// <summary>
	/// Fetched from this GameObject in Init, which each Share method starts first.
	/// </summary>
	private cn.sharesdk.unity3d.ShareSDK ssdk;	//Share Platform

	//Frame
	private Transform m_SharePage;
	private Transform m_CompCN, m_CompEN;
	private ScrollRect m_FrameScroll;
	private Transform m_FrameParent;
	/// <summary>
	/// Frame0 to Frame2 with their masks and two name fields each; an index means the same frame
	/// across all five of these arrays.
	/// </summary>
	private Transform[] m_FrameArr = new Transform[3];
	private Image[] m_MaskArr = new Image[3];
	/// <summary>
	/// Set by OnScrollChange while the content moves; AutoScroll consumes it on mouse release to
	/// choose a frame to snap to.
	/// </summary>
	private bool m_PressScroll;
	/// <summary>
	/// Starts true, so MoveFrameTarget does nothing until AutoScroll sets a target.
	/// </summary>
	private bool m_ReachTarget = true;
	private Vector2 m_FramePaTarget;
	/// <summary>
	/// Clothing IDs for five slots per hero; 0 means an empty slot, whose image is hidden in the
	/// share frames.
	/// </summary>
	public int[] m_Hero0Cloth = new int[5];
	public int[] m_Hero1Cloth = new int[5];
	private InputField[] m_InputArr0 = new InputField[3];
	private InputField[] m_InputArr1 = new InputField[3];
	/// <summary>
	/// Index of the frame whose name fields were last edited, as passed to ForbidInputName.
	/// </summary>
	private int m_iSerial;
	/// <summary>
	/// Names read from that frame's fields in ForbidInputName; empty means the field was blank.
	/// </summary>
	private string m_Hero0Str = string.Empty;
	private string m_Hero1Str = string.Empty;
	/// <summary>
	/// Name currently written into the captions for each hero, possibly "***" after masking; empty
	/// means the captions still carry the default names.
	/// </summary>
	private string m_Name0Before = string.Empty;
	private string m_Name1Before = string.Empty;

	private Confirm m_Confirm;
	private Transform m_CallbackUI;
	/// <summary>
	/// Callback handed to Confirm.SureConfirm after a rewarded view; always AdsAssistPanel when
	/// set.
	/// </summary>
	private Confirm.ConfirmDelegate m_AdFinish;
	/// <summary>
	/// Unity Ads placement passed to Advertisement.Show.
	/// </summary>
	private string zoneid = "video";

	/// <summary>
	/// Digits of the head counters: 01 and 02 are the tens and ones from RefreshHero0Num, 03 and 04
	/// the tens and ones from RefreshHero1Num.
	/// </summary>
	private int m_ClothNum01;
	private int m_ClothNum02;
	private int m_ClothNum03;
	private int m_ClothNum04;
	/// <summary>
	/// Set once last words are sent, so ExitShare leaves the entry panel closed; RestartGame clears
	/// it.
	/// </summary>
	private bool m_AlreadyLastWords;

	private Transform m_CommitLast, m_CommitOver;
	private Transform m_WatchUI, m_GameOver, m_ConnectOver;
	/// <summary>
	/// True from ShowGameOver until RestartGame.
	/// </summary>
	public bool m_ShowGameOver;

	private Transform m_CliffEN, m_WearEN, m_CliffCN, m_WearCN;
	/// <summary>
	/// True when ShowGameOver replaced the current music with the game-over tune, so RestartGame
	/// knows to restore it.
	/// </summary>
	private bool m_ShowGameAudio;
	/// <summary>
	/// Rest position of the game-over ones digit, captured in Awake before any digit moves;
	/// ShowGameOverCore centers the digit row on it.
	/// </summary>
	private Vector3 m_GameCorePos;

	private Transform m_Barrage, m_Pause;
	/// <summary>
	/// Pause flag set by the pause, share and ad flows; EnterPause is the one that also sets
	/// Time.timeScale to 0.
	/// </summary>
	public bool m_isPause;

	private Transform m_Number;
	private Transform m_Number01, m_Number02, m_Number03, m_Number04, m_NumberMain05;
	private Transform m_NumberGameOver, m_Number05, m_Number06, m_Number07, m_Number08, m_Number09;
	private Transform m_HeroNumber01, m_01Number01, m_01Number02, m_01Number03, m_01Number04;
	private Transform m_HeroNumber02, m_02Number01, m_02Number02, m_02Number03, m_02Number04;
	/// <summary>
	/// Decimal digits of the current score, written by ShowNumber and reused by ShowGameOverCore.
	/// </summary>
	private int m_Score1, m_Score10, m_Score100, m_Score1000, m_Score10000;
	/// <summary>
	/// Rest position of the in-game ones digit, captured in Awake.
	/// </summary>
	private Vector3 m_NumBegin;
	private int m_Hero01, m_Hero02, m_Hero03, m_Hero04;
	private int m_Hero11, m_Hero12, m_Hero13, m_Hero14;
	/// <summary>
	/// Rest positions of the ones digits of the two drop counters on the game-over screen.
	/// </summary>
	private Vector3 m_GMCloth01, m_GMCloth02;

	/// <summary>
	/// Small and big digit sprites; index equals the digit, loaded from s_0 to s_9 and b_0 to b_9
	/// in Awake.
	/// </summary>
	private List<Sprite> m_NumSpr_s = new List<Sprite>();
	private List<Sprite> m_NumSpr_b = new List<Sprite>();
	
	private Transform m_ShareEN, m_ShareCN;
	private Transform m_Share, m_ShareImage, m_ShaTex;
	/// <summary>
	/// Full-screen capture path, set by EnterShare; the second is the share-frame capture path, set
	/// by InitShareInside and ScreenshotInside.
	/// </summary>
	private string fileName = string.Empty;
	private string fileName2 = string.Empty;
	
	/// <summary>
	/// Language-specific notice that ShowGameOver opens when m_FirstLogin is 0.
	/// </summary>
	private Transform m_FirstWord;

	/// <summary>
	/// Prepares the three share frames before the page opens: finds the page objects once, draws
	/// one random caption for all frames, re-applies names the player already entered, and shows
	/// each hero's clothes. Start calls it and PressCamera calls it again on every opening, so the
	/// caption is redrawn each time.
	/// </summary>
	private void InitShareInside() //Pic info
	{
		if (m_layoutCtrl == null)
		{
			m_layoutCtrl = transform.parent.Find("GridParent").GetComponent<LayoutCtrl>();
		}
		// Called before m_Hero0Cloth and m_Hero1Cloth are read in the loop below.
		m_layoutCtrl.GetHeroesClothes();
		
		if (m_SharePage == null)
		{
			m_SharePage = this.transform.Find("ShareInside");
			m_CompCN = m_SharePage.Find("SharePlatCN");
			m_CompEN = m_SharePage.Find("SharePlatEN");
			m_FrameScroll = m_SharePage.Find("ScrollView").GetComponent<ScrollRect>();
			m_FrameParent = m_SharePage.Find("ScrollView").Find("Content");
		}

		fileName2 = Application.persistentDataPath + "/ScreenShotInside.png";
		// One draw serves all three frames, so they show the same caption. The value picks one of
		// four caption keys; any other value leaves the caption as it was.
		int RanOrder = GlobalData.Instance.GetRanInt(0, 4);
		for (int i=0; i<m_FrameArr.Length; i++)
		{
			m_FrameArr[i] = m_FrameParent.transform.Find("Frame" + i);
			m_MaskArr[i] = m_FrameArr[i].Find("Mask").GetComponent<Image>();
			m_InputArr0[i] = m_FrameArr[i].Find("Hero0Name").GetComponent<InputField>();
			m_InputArr1[i] = m_FrameArr[i].Find("Hero1Name").GetComponent<InputField>();
			switch(RanOrder)
			{
			case 0:
				m_FrameArr[i].Find("RandomText").GetComponent<Text>().text = GlobalData.Instance.GetLanContent("Log32");
				break;
			case 1:
				m_FrameArr[i].Find("RandomText").GetComponent<Text>().text = GlobalData.Instance.GetLanContent("Log33");
				break;
			case 2:
				m_FrameArr[i].Find("RandomText").GetComponent<Text>().text = GlobalData.Instance.GetLanContent("Log34");
				break;
			case 3:
				m_FrameArr[i].Find("RandomText").GetComponent<Text>().text = GlobalData.Instance.GetLanContent("Log35");
				break;
			default:
				break;
			}
			
			// A fresh caption holds the default names again; the names from the last
			// ForbidInputName are swapped back in so the captions agree with the name fields,
			// which keep their text between openings. Replace changes every occurrence, unlike
			// ForbidInputName, which edits one.
			if (m_Name0Before != string.Empty)
			{
				m_FrameArr[i].Find("RandomText").GetComponent<Text>().text = m_FrameArr[i].Find("RandomText").GetComponent<Text>().text.Replace("Adel", m_Name0Before);
			}
			if (m_Name1Before != string.Empty)
			{
				m_FrameArr[i].Find("RandomText").GetComponent<Text>().text = m_FrameArr[i].Find("RandomText").GetComponent<Text>().text.Replace("Bernstein", m_Name1Before);
			}
			
			// Children 0 and 1 hold five slot images for hero 0 and hero 1; child j matches slot j
			// of the cloth arrays.
			Transform HeroCT00 = m_FrameArr[i].Find("0");
			Transform HeroCT01 = m_FrameArr[i].Find("1");
			for (int j=0; j<5; j++)
			{
				if (m_Hero0Cloth[j] != 0)
				{
					HeroCT00.GetChild(j).GetComponent<Image>().sprite = GlobalData.Instance.GetHeroSuitByID(m_Hero0Cloth[j]);
					HeroCT00.GetChild(j).gameObject.SetActive(true);
				}
				else
				{
					HeroCT00.GetChild(j).gameObject.SetActive(false);
				}
				
				if (m_Hero1Cloth[j] != 0)
				{
					HeroCT01.GetChild(j).GetComponent<Image>().sprite = GlobalData.Instance.GetHeroSuitByID(m_Hero1Cloth[j]);
					HeroCT01.GetChild(j).gameObject.SetActive(true);
				}
				else
				{
					HeroCT01.GetChild(j).gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Scroll callback that scales and darkens each frame by its distance from the view center.
	/// disPos is the frame's x after the content offset; p = max(0, 1 - disPos / 580), scale = 0.85
	/// + 0.15p, alpha = 0.5 - 0.5p. Example: disPos 290 gives p 0.5, scale 0.925 and alpha 0.25; a
	/// centered frame gets scale 1 and alpha 0. The mask is switched off once alpha is 0.1 or less,
	/// that is within 116 units of center. It also records that a drag happened, for AutoScroll.
	/// </summary>
	public void OnScrollChange()
	{
		m_PressScroll = true;
		for (int i=0; i<m_FrameArr.Length; i++)
		{
			float disPos = Mathf.Abs(m_FrameArr[i].localPosition.x + m_FrameParent.localPosition.x);
			float disProportion = 1 - disPos / m_FixedDis < 0 ? 0 : 
				1 - disPos / m_FixedDis;
			float TempScale = m_MinScale + disProportion * (1 - m_MinScale);
			m_FrameArr[i].localScale = new Vector3(TempScale, TempScale, TempScale);
			
			float alpha = m_MinAlpha - disProportion * (1 - m_MinAlpha);
			m_MaskArr[i].color = new Color(0, 0, 0, alpha);
			if (alpha <= 0.1f)
			{
				m_MaskArr[i].gameObject.SetActive(false);
			}
			else
			{
				m_MaskArr[i].gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Runs on mouse release. Picks the first frame, in index order, whose center lies within 290
	/// units (half of m_FixedDis) of the view center and targets minus that frame's x, so the frame
	/// ends centered. If none is that close, the flag stays set and nothing moves until the next
	/// release.
	/// </summary>
	private void AutoScroll()
	{
		if (!m_PressScroll)
		{
			return;
		}
		
		for (int i=0; i<m_FrameArr.Length; i++)
		{
			float disPos = Mathf.Abs(m_FrameParent.localPosition.x + m_FrameArr[i].localPosition.x);
			if (disPos <= 290)
			{
				m_FramePaTarget = new Vector2(-m_FrameArr[i].localPosition.x, 0);
				m_ReachTarget = false;
				m_PressScroll = false;
				return;
			}
		}
	}
	
	/// <summary>
	/// Steps the content toward the target by m_ScrollSpeed each frame. MoveTowards returns the
	/// target exactly once it is within one step, so the exact equality test on x does end the
	/// move. Assigning the Vector2 sets the content's local z to 0.
	/// </summary>
	private void MoveFrameTarget()
	{
		if (m_ReachTarget)
		{
			return;
		}
		
		m_FrameParent.localPosition = Vector2.MoveTowards(m_FrameParent.localPosition, m_FramePaTarget, m_ScrollSpeed);
		if (m_FrameParent.localPosition.x == m_FramePaTarget.x)
		{
			m_ReachTarget = true;
		}
	}
	
	//Ads Control
	private void PlayAds()
	{
		// Unity Ads path: the waiting overlay goes down either way. When no ad is ready it also
		// resumes the game and shows a tip; otherwise HandleShowResult receives the outcome.
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResult;
		
		if (Advertisement.IsReady ()) 
		{
			m_CallbackUI.gameObject.SetActive(false);
			Advertisement.Show (zoneid, options);
		} 
		else 
		{
			m_CallbackUI.gameObject.SetActive(false);
			m_isPause = false;
			m_Confirm.ShowTip(GlobalData.Instance.GetLanContent("No ads to play !"));
		}
	}

	private void PlayVungle()
	{
		// Reached from ShowVideo with the overlay up and the game paused; OnAdPlayable and
		// OnAdFinished take the overlay down again.
		Vungle.init(m_VungleID, "Test_iOS", string.Empty);  	// Android:(appID) or iOS: (appID, accountID, siteID)
		Vungle.playAd (false, string.Empty, 6);
		
		// Unsubscribe first so that repeated presses never stack OnAdPlayable or OnAdFinished; a
		// stacked OnAdFinished would grant the reward more than once.
		Vungle.adPlayableEvent -= OnAdPlayable;
		Vungle.adPlayableEvent += OnAdPlayable;
		Vungle.onAdFinishedEvent -= OnAdFinished;
		Vungle.onAdFinishedEvent += OnAdFinished;
	}
	
	void OnAdPlayable(bool available)
	{
		// Only the unavailable case acts: it closes the overlay, resumes the game and shows a tip.
		// When an ad is available, OnAdFinished handles the rest.
		if (available)
		{
			//Do Nothing
		}
		else
		{
			m_CallbackUI.gameObject.SetActive(false);
			m_isPause = false;
			m_Confirm.ShowTip(GlobalData.Instance.GetLanContent("No ads to play !"));
		}
	}
    
	/// <summary>
	/// Only a completed view grants the reward. The watch panel is closed and the layout is marked
	/// as already played. The game stays paused until the player confirms the dialog, where
	/// AdsAssistPanel resumes it; a skipped view resumes the game at once. Either way the waiting
	/// overlay goes.
	/// </summary>
	public void OnAdFinished(AdFinishedEventArgs onAdFinishEvent)
	{
		m_CallbackUI.gameObject.SetActive(false);
		if (onAdFinishEvent.IsCompletedView)
		{
			// Hiding the overlay cleared the pause (CallbackManager.OnDisable); it lasts until OK.
			m_isPause = true;
			m_AdFinish = AdsAssistPanel;
			m_WatchUI.gameObject.SetActive(false);
			m_layoutCtrl.m_AlreadyPlay = true;
			m_Confirm.SureConfirm(GlobalData.Instance.GetLanContent("Played video successfully, get ad reward !"), m_AdFinish);
		}
		else
		{
			m_isPause = false;
			m_Confirm.ShowTip(GlobalData.Instance.GetLanContent("Skiped video, failed to get reward !"));
		}
	}
	
	/// <summary>
	/// Unity Ads result. Finished grants the same reward as a completed Vungle view; Failed and
	/// Skipped resume the game and show a tip.
	/// </summary>
	public void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Failed:
			m_isPause = false;
			m_Confirm.ShowTip(GlobalData.Instance.GetLanContent("Palyed video failed !"));
			break;
		case ShowResult.Skipped:
			m_isPause = false;
			m_Confirm.ShowTip(GlobalData.Instance.GetLanContent("Skiped video, failed to get reward !"));
			break;
		case ShowResult.Finished:
			m_AdFinish = AdsAssistPanel;
			m_WatchUI.gameObject.SetActive(false);
			m_layoutCtrl.m_AlreadyPlay = true;
			m_Confirm.SureConfirm(GlobalData.Instance.GetLanContent("Played video successfully, get ad reward !"), m_AdFinish);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Runs when the player confirms the reward dialog: grants the assist through LayoutCtrl, then
	/// clears the pause held since the ad finished.
	/// </summary>
	private void AdsAssistPanel()
	{
		m_layoutCtrl.GetAdAssist();
		m_isPause = false;
	}
	//End Ads Control
	
	//ShareSDK
	IEnumerator Init()
	{
		// Binds the three ShareSDK result handlers. StartCoroutine runs a coroutine up to its
		// first yield at once, so the handlers are set before the caller starts ScreenShotShare.
		if (ssdk == null)
		{
			ssdk = GetComponent<cn.sharesdk.unity3d.ShareSDK>();
		}
		
		ssdk.authHandler = OnAuthResultHandler;
		ssdk.shareHandler = OnShareResultHandler;
		ssdk.showUserHandler = OnGetUserInfoResultHandler;

		yield return 0;
	}
	
	/// <summary>
	/// Each Share method passes a platform code to ScreenShotShare: 0 Facebook, 1 Twitter, 2 QZone,
	/// 3 WeChat Moments, 4 Sina Weibo.
	/// </summary>
	public void ShareToQzone()
	{
		StartCoroutine("Init");
		StartCoroutine(ScreenShotShare(2));
	}
	
	public void ShareToWechat()
	{
		StartCoroutine("Init");
		StartCoroutine(ScreenShotShare(3));
	}
	
	public void ShareToWeibo()
	{
		StartCoroutine("Init");
		StartCoroutine(ScreenShotShare(4));
	}
	
	public void ShareToFaceBook()
	{
		StartCoroutine("Init");
		StartCoroutine(ScreenShotShare(0));
	}
	
	public void ShareToTwitter()
	{
		StartCoroutine("Init");
		StartCoroutine(ScreenShotShare(1));
	}
	
	/// <summary>
	/// Picks the image, waits, then sends. With the game-over Share panel open it reuses the
	/// full-screen capture made by EnterShare; otherwise it starts a fresh capture of the centered
	/// share frame. The half-second wait gives that capture, which finishes only after the next
	/// frame is drawn, time to write its file before the path is handed over.
	/// </summary>
	private IEnumerator ScreenShotShare(int number)
	{
		//0 FaceBook 1 Twitter 2 QQ 3 WChat 4 WeiBo
		string iosStr = "AppStore: http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=1169838529&pageNumber=0&sortOrdering=2&type=Purple+Software&mt=8";

		string androidStr = "GooglePlay: https://play.google.com/store/apps/details?id=com.talvavia.clamp";
		// The text key is ShareText followed by the drawn number, so the wording varies between
		// shares.
		int RanOrder = GlobalData.Instance.GetRanInt(0, 2);
		string shareTextKey = "ShareText";
		shareTextKey += RanOrder;
		
		string filename = string.Empty;
		if (m_Share.gameObject.activeInHierarchy)
		{
			filename = fileName;
		}
		else
		{
			filename = fileName2;
			StartCoroutine(ScreenshotInside());
		}
		yield return new WaitForSeconds(0.5f);
		// The overlay stays up until the share handler reports back.
		m_CallbackUI.gameObject.SetActive(true);
		
		cn.sharesdk.unity3d.ShareContent content = new cn.sharesdk.unity3d.ShareContent ();
		string thisStr = GlobalData.Instance.GetLanContent(shareTextKey);
		
		// The message is the localized text followed by the two store lines, one per line.
		content.SetText (thisStr + "\n" + iosStr + "\n" + androidStr);
		content.SetImagePath (filename);
		content.SetTitle (GlobalData.Instance.GetLanContent("Painful Climbing"));
		content.SetTitleUrl (m_AndroidURL);
		content.SetComment (thisStr);

		// Sent as an image post built from the file given to SetImagePath.
		content.SetShareType ((int)cn.sharesdk.unity3d.ContentType.Image);
		
		// A number outside 0 to 4 matches no case and sends nothing.
		switch(number)
		{
		case 0:
			ssdk.ShareContent(cn.sharesdk.unity3d.PlatformType.Facebook, content);
			break;
		case 1:
			ssdk.ShareContent(cn.sharesdk.unity3d.PlatformType.Twitter, content);
			break;
		case 2:
			ssdk.ShareContent(cn.sharesdk.unity3d.PlatformType.QZone, content);
			break;
		case 3:
			ssdk.ShareContent(cn.sharesdk.unity3d.PlatformType.WeChatMoments, content);
			break;
		case 4:
			ssdk.ShareContent(cn.sharesdk.unity3d.PlatformType.SinaWeibo, content);
			break;
		}
	}
	
	/// <summary>
	/// Captures rect from the finished frame, saves it as PNG, shows it in the Share panel's Screen
	/// image and opens that panel. The texture is kept because the sprite made from it uses it;
	/// ScreenshotInside builds no sprite and destroys its own. The parameter fileName hides the
	/// field of the same name.
	/// </summary>
	IEnumerator CaptureByRect(Rect rect, string fileName)
	{
		// ReadPixels copies from what has been rendered so far, so waiting for end of frame makes
		// sure the whole frame is drawn.
		yield return new WaitForEndOfFrame();
		
		// RGB24 drops alpha, so the saved picture is opaque.
		Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
		//Read the pixels in the Rect starting at 0,0 and ending at the screen's width and height
		tex.ReadPixels(rect, 0, 0);
		tex.Apply();
		
		byte[] bytes = tex.EncodeToPNG();
		File.WriteAllBytes(fileName, bytes);
		
		if (tex != null)
		{
			// Reusing rect as the sprite rect fits the texture because the texture is rect's size
			// and EnterShare passes a rect starting at 0,0; the pivot is the Screen image's
			// normalized pivot.
			m_ShareImage.GetComponent<Image>().sprite = Sprite.Create(tex, rect, 
			                                    m_ShareImage.GetComponent<RectTransform>().pivot);
		}
		
		m_Share.gameObject.SetActive(true);
	}
	
	//Make sure you add OnAuthResultHandler to ssdk.authHandler.
	void OnAuthResultHandler(int reqID, cn.sharesdk.unity3d.ResponseState state, cn.sharesdk.unity3d.PlatformType type, Hashtable result)
	{
		// Logs only; it changes no UI state.
		if (state == cn.sharesdk.unity3d.ResponseState.Success)
		{
			MonoBehaviour.print("authorize success !" + "Platform :" + type);
		}
		else if (state == cn.sharesdk.unity3d.ResponseState.Fail)
		{
			MonoBehaviour.print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
		}
		else if (state == cn.sharesdk.unity3d.ResponseState.Cancel)
		{
			MonoBehaviour.print ("cancel !");
		}
	}

	//Make sure you add OnShareResultHandler to ssdk.shareHandler.
	void OnShareResultHandler (int reqID, cn.sharesdk.unity3d.ResponseState state, cn.sharesdk.unity3d.PlatformType type, Hashtable result)
	{
		// Success, failure and cancel each close the overlay that ScreenShotShare opened; success
		// also logs the response as JSON.
		if (state == cn.sharesdk.unity3d.ResponseState.Success)
		{
			m_CallbackUI.gameObject.SetActive(false);
			MonoBehaviour.print ("share successfully - share result :");
			MonoBehaviour.print (MiniJSON.jsonEncode (result));
		}
		else if (state == cn.sharesdk.unity3d.ResponseState.Fail)
		{
			MonoBehaviour.print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
			m_CallbackUI.gameObject.SetActive(false);
		}
		else if (state == cn.sharesdk.unity3d.ResponseState.Cancel)
		{
			MonoBehaviour.print ("cancel !");
			m_CallbackUI.gameObject.SetActive(false);
		}
	}

	
	//Make sure you add OnGetUserInfoResultHandler to ssdk.showUserHandler.
	void OnGetUserInfoResultHandler(int reqID, cn.sharesdk.unity3d.ResponseState state, cn.sharesdk.unity3d.PlatformType type, Hashtable result)
	{
		if (state == cn.sharesdk.unity3d.ResponseState.Success)
		{
			MonoBehaviour.print ("get user info result :");
			MonoBehaviour.print (MiniJSON.jsonEncode (result));
			MonoBehaviour.print ("Get userInfo success !" + "Platform :" + type);
		}
		else if (state == cn.sharesdk.unity3d.ResponseState.Fail)
		{
			MonoBehaviour.print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
		}
		else if (state == cn.sharesdk.unity3d.ResponseState.Cancel)
		{
			MonoBehaviour.print ("cancel !");
		}
	}
	//End ShareSDK
	
	
	//CallFunction Part
	public void PressCamera()
	{
		// Opens the in-game share page: rebuilds the frames, sets the pause flag without stopping
		// time, shows the CN platform row for language 1 and the EN row otherwise, stops four
		// looping effects, and asks CanvasMgr to set the background for the page.
		m_AudioMgr.PlayDynamicAudioByName(MusicType.UIChange);
		InitShareInside();
		m_SharePage.gameObject.SetActive(true);
		m_isPause = true;
		if (GlobalData.Instance.g_Language == 1)
		{
			m_CompCN.gameObject.SetActive (true);
			m_CompEN.gameObject.SetActive (false);
		}
		else
		{
			m_CompCN.gameObject.SetActive (false);
			m_CompEN.gameObject.SetActive (true);
		}
		
		m_AudioMgr.StopConstMusic(MusicType.Puteng01);
		m_AudioMgr.StopConstMusic(MusicType.Puteng02);
		m_AudioMgr.StopConstMusic(MusicType.Puteng03);
		m_AudioMgr.StopConstMusic(MusicType.Wa);
		m_CanvasMgr.SetBackGround(m_SharePage, true);
	}
	
	public void ExitShareInside()
	{
		// Reverses PressCamera, setting the same three LayoutCtrl audio flags that ExitPause sets
		// after EnterPause stopped the same loops.
		m_CanvasMgr.SetBackGround(m_SharePage, false);
		m_AudioMgr.PlayDynamicAudioByName(MusicType.UIChange);
		m_SharePage.gameObject.SetActive(false);
		m_isPause = false;
		m_layoutCtrl.m_EaAudio01 = true;
		m_layoutCtrl.m_EaAudio02 = true;
		m_layoutCtrl.m_EaAudio03 = true;
	}
	
	private IEnumerator ScreenshotInside()
	{
		// Placeholders are hidden before the wait, so the frame being read is drawn without them
		// and blank name fields come out empty in the picture; they return only after the pixels
		// are read.
		for (int i=0; i<m_InputArr0.Length; i++)
		{
			m_InputArr0[i].transform.Find("Placeholder").gameObject.SetActive(false);
			m_InputArr1[i].transform.Find("Placeholder").gameObject.SetActive(false);
		}
		
		fileName2 = Application.persistentDataPath + "/ScreenShotInside.png";
		
		//Wait until all frame buffer rendering has completed.
		yield return new WaitForEndOfFrame ();
		
		//Horizontal and vertical coordinates of the rectangle.
		float x = 216f * Screen.width / 1500f;
		float y = 569f * Screen.height / 2668f;
		float width = m_FrameWidth * Screen.width / m_ScreenWidth;
		float height = m_FrameHeight * Screen.height / m_ScreenHeight;
		// Crop scaled from the reference canvas: x is 108/750 of the width (216/1500), y is
		// 284.5/1334 of the height (569/2668), width 534/750 and height 765/1334. On a 1500 by
		// 2668 screen that gives x 216, y 569, width 1068 and height 1530. ReadPixels measures
		// from the bottom-left corner.
		Rect rect = new Rect (x, y, width, height);
		
		Texture2D tex = new Texture2D ((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
		
		tex.ReadPixels (rect, 0, 0);
		tex.Apply ();
		
		byte[] bytes = tex.EncodeToPNG ();
		// The bytes are already encoded, so the texture can be destroyed before the file write.
		Destroy(tex);
		File.WriteAllBytes(fileName2, bytes);
		
		for (int i=0; i<m_InputArr0.Length; i++)
		{
			m_InputArr0[i].transform.Find("Placeholder").gameObject.SetActive(true);
			m_InputArr1[i].transform.Find("Placeholder").gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Called with the index of the frame whose name fields changed. Copies both names into all
	/// three frames and rewrites each caption in place: the hero 0 name replaces the first
	/// occurrence of the previous hero 0 name, and the hero 1 name replaces the last occurrence of
	/// the previous hero 1 name, so the two stay apart even when they are equal. A second pass
	/// masks any name GetSensitiveContent flags with "***" in both the field and the caption. A
	/// blank field leaves that hero's name untouched.
	/// </summary>
	public void ForbidInputName(int iSerial)
	{
		m_iSerial = iSerial;
		m_Hero0Str = m_InputArr0[m_iSerial].text;
		m_Hero1Str = m_InputArr1[m_iSerial].text;
		
		for (int i=0; i<m_InputArr0.Length; i++)
		{
			Text tempText = m_FrameArr[i].Find("RandomText").GetComponent<Text>();
			if (m_Hero0Str != string.Empty)
			{
				m_InputArr0[i].text = m_Hero0Str;
				if (m_Name0Before == string.Empty)
				{
					// No name written yet, so the caption still holds the four-character default
					// first name; its position is kept so the new name goes in exactly where it
					// was.
					int NamePos0 = tempText.text.IndexOf("Adel");
					//Remove
					tempText.text = tempText.text.Remove(tempText.text.IndexOf("Adel"), 4);
					tempText.text = tempText.text.Insert(NamePos0, m_Hero0Str);
				}
				else
				{
					int NamePos0 = tempText.text.IndexOf(m_Name0Before);
					tempText.text = tempText.text.Remove(tempText.text.IndexOf(m_Name0Before), m_Name0Before.Length);
					tempText.text = tempText.text.Insert(NamePos0, m_Hero0Str);
				}
			}
			
			if (m_Hero1Str != string.Empty)
			{
				m_InputArr1[i].text = m_Hero1Str;
				if (m_Name1Before == string.Empty)
				{
					// The default second name is nine characters long; hero 1 is always searched
					// from the end.
					int NamePos1 = tempText.text.LastIndexOf("Bernstein");
					tempText.text = tempText.text.Remove(tempText.text.LastIndexOf("Bernstein"), 9);
					tempText.text = tempText.text.Insert(NamePos1, m_Hero1Str);
				}
				else
				{
					int NamePos1 = tempText.text.LastIndexOf(m_Name1Before);
					tempText.text = tempText.text.Remove(tempText.text.LastIndexOf(m_Name1Before), 
					                                     m_Name1Before.Length);
					tempText.text = tempText.text.Insert(NamePos1, m_Hero1Str);
				}
			}
		}
		
		for (int i=0; i<m_InputArr0.Length; i++)
		{
			// Fields are read again after the copy above, so all three frames hold the same names
			// and are masked alike.
			string str0 = m_InputArr0[i].text;
			string str1 = m_InputArr1[i].text;
			
			Text tempText = m_FrameArr[i].Find("RandomText").GetComponent<Text>();
			if (GlobalData.Instance.GetSensitiveContent(str0))
			{
				m_InputArr0[i].text = "***";
				// Searches the caption just rewritten for the new name, from the start for hero 0
				// here and from the end for hero 1 below, mirroring the first pass.
				int NamePos2 = tempText.text.IndexOf(m_Hero0Str);
				tempText.text = tempText.text.Remove(tempText.text.IndexOf(m_Hero0Str), 
				                                     m_Hero0Str.Length);
				tempText.text = tempText.text.Insert(NamePos2, "***");
			}
			
			if (GlobalData.Instance.GetSensitiveContent(str1))
			{
				m_InputArr1[i].text = "***";
				int NamePos3 = tempText.text.LastIndexOf(m_Hero1Str);
				tempText.text = tempText.text.Remove(tempText.text.LastIndexOf(m_Hero1Str), 
				                                     m_Hero1Str.Length);
				tempText.text = tempText.text.Insert(NamePos3, "***");
			}
		}
		
		// Stored from the field after masking, so the next edit searches for "***" when a name was
		// masked. A cleared field leaves the caption, and so the name before, as it was.
		if (m_Hero0Str != string.Empty)
			m_Name0Before = m_InputArr0[m_iSerial].text;
		if (m_Hero1Str != string.Empty)
			m_Name1Before = m_InputArr1[m_iSerial].text;
	}
	
	
	void Awake()
	{
		// Resolves everything by hierarchy path and loads sprites. Language 1 selects the CN
		// last-words panel, first-words notice and share text, and any other value the EN ones;
		// later methods use these references without checking language again.
		m_AudioMgr = transform.parent.GetComponent<AudioMgr>();
		m_CanvasMgr = transform.parent.GetComponent<CanvasMgr>();
		m_NumSpr_s = new List<Sprite>();
		m_NumSpr_b = new List<Sprite>();
		
		m_Number = transform.Find("Number");
		m_Number01 = m_Number.transform.Find("Num01");
		m_Number02 = m_Number.transform.Find("Num02");
		m_Number03 = m_Number.transform.Find("Num03");
		m_Number04 = m_Number.transform.Find("Num04");
		m_NumberMain05 = m_Number.transform.Find("Num05");
		
		m_NumberGameOver = transform.Find("GameOver/Number");
		m_Number05 = m_NumberGameOver.transform.Find("Num01");
		m_Number06 = m_NumberGameOver.transform.Find("Num02");
		m_Number07 = m_NumberGameOver.transform.Find("Num03");
		m_Number08 = m_NumberGameOver.transform.Find("Num04");
		m_Number09 = m_NumberGameOver.transform.Find("Num05");
		
		m_HeroNumber01 = transform.Find("GameOver/GMBC/People/Hero0BC");
		m_01Number01 = m_HeroNumber01.transform.Find("Num01");
		m_01Number02 = m_HeroNumber01.transform.Find("Num02");
		m_01Number03 = m_HeroNumber01.transform.Find("Num03");
		m_01Number04 = m_HeroNumber01.transform.Find("Num04");
		
		m_HeroNumber02 = transform.Find("GameOver/GMBC/People/Hero1BC");
		m_02Number01 = m_HeroNumber02.transform.Find("Num05");
		m_02Number02 = m_HeroNumber02.transform.Find("Num06");
		m_02Number03 = m_HeroNumber02.transform.Find("Num07");
		m_02Number04 = m_HeroNumber02.transform.Find("Num08");
		
		m_Share = transform.Find("GameOver/Share");
		m_ShareEN = m_Share.transform.Find("EN");
		m_ShareCN = m_Share.transform.Find("CN");
		m_ShareImage = m_Share.transform.Find("Screen");
		
		if (GlobalData.Instance.g_Language == 1)
		{
			m_LastTran = transform.Find("GameOver/LastwordsCN");
			m_InputField = m_LastTran.transform.Find("InputField").GetComponent<InputField>();
			m_Sensitive = m_LastTran.transform.Find("BannedCN");
			
			m_FirstWord = transform.Find("FirstWordsCN");
			m_ShaTex = transform.Find("GameOver/ShareTextCN");
		}
		else
		{
			m_LastTran = transform.Find("GameOver/LastwordsEN");
			m_InputField = m_LastTran.transform.Find("InputField").GetComponent<InputField>();
			m_Sensitive = m_LastTran.transform.Find("BannedEN");
			
			m_FirstWord = transform.Find("FirstWordsEN");
			m_ShaTex = transform.Find("GameOver/ShareTextEN");
		}
		
		m_NumFont = m_LastTran.transform.Find("Number");
		
		m_WatchUI = transform.Find("Watch");
		m_GameOver = transform.Find("GameOver");
		m_Barrage = transform.parent.Find("LastWordsParent");
		// Rest positions are recorded before any digit is moved, so the Show methods can offset
		// from them on every game over.
		m_GameCorePos = m_Number07.localPosition;
		m_GMCloth01 = m_02Number03.localPosition;
		m_GMCloth02 = m_01Number03.localPosition;
		
		m_CliffEN = m_GameOver.transform.Find("CliffEN");
		m_WearEN = m_GameOver.transform.Find("WearEN");
		m_CliffCN = m_GameOver.transform.Find("CliffCN");
		m_WearCN = m_GameOver.transform.Find("WearCN");
		
		m_Pause = transform.Find("PauseScene");
		
		m_ConnectPause = m_Pause.transform.Find("Connect");
		m_Music = m_Pause.transform.Find("Connect/Music");
		m_Loud = m_Pause.transform.Find("Connect/Loud");
		m_LastPause = m_Pause.transform.Find("Connect/LastWord");
		// The pause connect group is switched on here, so it shows whenever the pause screen
		// opens.
		m_ConnectPause.gameObject.SetActive(true);
		
		m_ConnectOver = m_GameOver.transform.Find("Connect");
		m_CommitLast = m_ConnectOver.transform.Find("Conmit");
		m_CommitOver = m_ConnectOver.transform.Find("LastOver");
		
		m_NumBegin = m_Number03.transform.localPosition;
		
		if (GlobalData.Instance.g_Language == 1)
		{
			m_ShareEN.gameObject.SetActive(false);
			m_ShareCN.gameObject.SetActive(true);
		}
		else
		{
			m_ShareEN.gameObject.SetActive(true);
			m_ShareCN.gameObject.SetActive(false);
		}
		
		Transform GetClothes = transform.Find("Clothes");
		for (int i=0; i<m_GetClotheTran.Length; i++)
		{
			m_GetClotheTran[i] =GetClothes.Find(i.ToString());
			m_GetClotheImg[i] = m_GetClotheTran[i].GetComponent<Image>();
			m_GetClotheRecT[i] = m_GetClotheTran[i].GetComponent<RectTransform>();
		}
		
		m_MusicBlue = Resources.Load("Textures/UI/Setting/MusicBlue", typeof(Sprite)) 
			as Sprite;
		m_MusicOver = Resources.Load("Textures/UI/Setting/MusicOver", typeof(Sprite)) 
			as Sprite;
		m_LoudBlue = Resources.Load("Textures/UI/Setting/LoudBlue", typeof(Sprite)) 
			as Sprite;
		m_LoudOver = Resources.Load("Textures/UI/Setting/LoudOver", typeof(Sprite)) 
			as Sprite;
		
		m_LastWordOver = Resources.Load("Textures/UI/Pause/LastOver", typeof(Sprite)) 
			as Sprite;
		m_LastWordBlue = Resources.Load("Textures/UI/Pause/LastBlue", typeof(Sprite)) 
			as Sprite;
		
		// Index i holds digit i's sprite, which the Show and Refresh methods rely on when they
		// index by a digit value.
		for (int i=0; i<10; i++)
		{
			m_NumSpr_s.Add(Resources.Load("Textures/UI/Number/s_" + i, typeof(Sprite)) 
			               as Sprite);
			m_NumSpr_b.Add(Resources.Load("Textures/UI/Number/b_" + i, typeof(Sprite)) 
			               as Sprite);
		}
		
		// A value of 1 for m_Music or m_Loud means on and uses the blue sprite; PressMusic and
		// PressLoud keep the sprites in step afterward.
		if (m_AudioMgr.m_Music == 1)
		{
			m_Music.GetComponent<Image>().sprite = m_MusicBlue; 
		}
		else
		{
			m_Music.GetComponent<Image>().sprite = m_MusicOver; 
		}
		
		if (m_AudioMgr.m_Loud == 1)
		{
			m_Loud.GetComponent<Image>().sprite = m_LoudBlue; 
		}
		else
		{
			m_Loud.GetComponent<Image>().sprite = m_LoudOver; 
		}
	}
	
	void Start()
	{
		// Start runs after every Awake, so sibling objects are looked up here; InitShareInside
		// also sets m_layoutCtrl for later use.
		m_Dest0Vec = transform.Find("DestVec0").localPosition;
		m_Dest1Vec = transform.Find("DestVec1").localPosition;
		
		InitShareInside();
		
		m_Confirm = transform.parent.Find("Confirm").GetComponent<Confirm>();
		m_CallbackUI = transform.parent.Find("CallbackUI");
	}
	
	public void RecyclePackClothes()
	{
		// Hides all five pool items; ShowPackClothes and ShowClothes reactivate the ones they use.
		for (int i=0; i<m_GetClotheTran.Length; i++)
		{
			m_GetClotheTran[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Launches up to five item icons from StartVec toward the chosen hero's target. Each used item
	/// gets its sprite, a size three times the sprite's pixel rect, and the start position; then
	/// each is queued on BezierCtrl with a point offset from its start by a fan offset times a
	/// random 0.5 to 1, plus the hero's target. A list longer than five runs past the pool and
	/// throws.
	/// </summary>
	public void ShowPackClothes(bool bHero0, Vector3 StartVec, List<int> SuitList)
	{
		if (m_BezierCtrl == null)
		{
			m_BezierCtrl = transform.parent.Find("GridParent").GetComponent<BezierCtrl>();
		}
		
		for (int i=0; i<SuitList.Count; i++)
		{
			// Set in world space; the tasks below read the resulting localPosition.
			m_GetClotheTran[i].position = StartVec;
			m_GetClotheImg[i].sprite = GlobalData.Instance.GetClotheShowByID(SuitList[i]);
			m_GetClotheRecT[i].sizeDelta = new Vector2(m_GetClotheImg[i].sprite.rect.width * 3,
			                                           m_GetClotheImg[i].sprite.rect.height * 3);
			
			m_GetClotheTran[i].gameObject.SetActive(true);
		}
		
		// Offsets by count: five items use offsets 0 to 4, four use 0, 1, 3 and 4, three use 0, 3
		// and 4, two use 0 and 4, and any other count sends item 0 with offset 1. The BezierEnum
		// value matches the offset index.
		if (SuitList.Count == 5)
		{
			if (bHero0)
			{
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[0], m_GetClotheTran[0].localPosition, 
				                             m_GetClotheTran[0].localPosition + m_PackRelaPos0 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe0, null, 
				                             m_Dest0Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[1], m_GetClotheTran[1].localPosition, 
				                             m_GetClotheTran[1].localPosition + m_PackRelaPos1 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe1, null, 
				                             m_Dest0Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[2], m_GetClotheTran[2].localPosition, 
				                             m_GetClotheTran[2].localPosition + m_PackRelaPos2 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe2, null, 
				                             m_Dest0Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[3], m_GetClotheTran[3].localPosition, 
				                             m_GetClotheTran[3].localPosition + m_PackRelaPos3 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe3, null, 
				                             m_Dest0Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[4], m_GetClotheTran[4].localPosition, 
				                             m_GetClotheTran[4].localPosition + m_PackRelaPos4 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe4, null, 
				                             m_Dest0Vec);
			}
			else
			{
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[0], m_GetClotheTran[0].localPosition, 
				                             m_GetClotheTran[0].localPosition + m_PackRelaPos0 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe0, null, 
				                             m_Dest1Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[1], m_GetClotheTran[1].localPosition, 
				                             m_GetClotheTran[1].localPosition + m_PackRelaPos1 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe1, null, 
				                             m_Dest1Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[2], m_GetClotheTran[2].localPosition, 
				                             m_GetClotheTran[2].localPosition + m_PackRelaPos2 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe2, null, 
				                             m_Dest1Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[3], m_GetClotheTran[3].localPosition, 
				                             m_GetClotheTran[3].localPosition + m_PackRelaPos3 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe3, null, 
				                             m_Dest1Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[4], m_GetClotheTran[4].localPosition, 
				                             m_GetClotheTran[4].localPosition + m_PackRelaPos4 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe4, null, 
				                             m_Dest1Vec);
			}
		}
		else if (SuitList.Count == 4)
		{
			if (bHero0)
			{
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[0], m_GetClotheTran[0].localPosition, 
				                             m_GetClotheTran[0].localPosition + m_PackRelaPos0 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe0, null, 
				                             m_Dest0Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[1], m_GetClotheTran[1].localPosition, 
				                             m_GetClotheTran[1].localPosition + m_PackRelaPos1 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe1, null, 
				                             m_Dest0Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[2], m_GetClotheTran[2].localPosition, 
				                             m_GetClotheTran[2].localPosition + m_PackRelaPos3 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe3, null, 
				                             m_Dest0Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[3], m_GetClotheTran[3].localPosition, 
				                             m_GetClotheTran[3].localPosition + m_PackRelaPos4 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe4, null, 
				                             m_Dest0Vec);
			}
			else
			{
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[0], m_GetClotheTran[0].localPosition, 
				                             m_GetClotheTran[0].localPosition + m_PackRelaPos0 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe0, null, 
				                             m_Dest1Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[1], m_GetClotheTran[1].localPosition, 
				                             m_GetClotheTran[1].localPosition + m_PackRelaPos1 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe1, null, 
				                             m_Dest1Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[2], m_GetClotheTran[2].localPosition, 
				                             m_GetClotheTran[2].localPosition + m_PackRelaPos3 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe3, null, 
				                             m_Dest1Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[3], m_GetClotheTran[3].localPosition, 
				                             m_GetClotheTran[3].localPosition + m_PackRelaPos4 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe4, null, 
				                             m_Dest1Vec);
			}
		}
		else if (SuitList.Count == 3)
		{
			if (bHero0)
			{
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[0], m_GetClotheTran[0].localPosition, 
				                             m_GetClotheTran[0].localPosition + m_PackRelaPos0 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe0, null, 
				                             m_Dest0Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[1], m_GetClotheTran[1].localPosition, 
				                             m_GetClotheTran[1].localPosition + m_PackRelaPos3 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe3, null, 
				                             m_Dest0Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[2], m_GetClotheTran[2].localPosition, 
				                             m_GetClotheTran[2].localPosition + m_PackRelaPos4 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe4, null, 
				                             m_Dest0Vec);
			}
			else
			{
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[0], m_GetClotheTran[0].localPosition, 
				                             m_GetClotheTran[0].localPosition + m_PackRelaPos0 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe0, null, 
				                             m_Dest1Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[1], m_GetClotheTran[1].localPosition, 
				                             m_GetClotheTran[1].localPosition + m_PackRelaPos3 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe3, null, 
				                             m_Dest1Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[2], m_GetClotheTran[2].localPosition, 
				                             m_GetClotheTran[2].localPosition + m_PackRelaPos4 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe4, null, 
				                             m_Dest1Vec);
			}
		}
		else if (SuitList.Count == 2)
		{
			if (bHero0)
			{
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[0], m_GetClotheTran[0].localPosition, 
				                             m_GetClotheTran[0].localPosition + m_PackRelaPos0 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe0, null, 
				                             m_Dest0Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[1], m_GetClotheTran[1].localPosition, 
				                             m_GetClotheTran[1].localPosition + m_PackRelaPos4 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe4, null, 
				                             m_Dest0Vec);
			}
			else
			{
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[0], m_GetClotheTran[0].localPosition, 
				                             m_GetClotheTran[0].localPosition + m_PackRelaPos0 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe0, null, 
				                             m_Dest1Vec);
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[1], m_GetClotheTran[1].localPosition, 
				                             m_GetClotheTran[1].localPosition + m_PackRelaPos4 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe4, null, 
				                             m_Dest1Vec);
			}
		}
		else
		{
			// Reached for one item and also for an empty list; with an empty list item 0 is queued
			// with whatever sprite and position it last had.
			if (bHero0)
			{
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[0], m_GetClotheTran[0].localPosition, 
				                             m_GetClotheTran[0].localPosition + m_PackRelaPos1 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe1, null, 
				                             m_Dest0Vec);
			}
			else
			{
				m_BezierCtrl.AddTaskToBezier(m_GetClotheTran[0], m_GetClotheTran[0].localPosition, 
				                             m_GetClotheTran[0].localPosition + m_PackRelaPos1 * UnityEngine.Random.Range(0.5f, 1f), BezierEnum.HeroGetClothe1, null, 
				                             m_Dest1Vec);
			}
		}
	}

	/// <summary>
	/// Single-item version of ShowPackClothes: sends pool item 0 in a straight line to the hero's
	/// target through StraightCtrl, which is found on first use. It shares item 0 with
	/// ShowPackClothes.
	/// </summary>
	public void ShowClothes(bool bHero0, Vector3 StartVec, int Serial)
	{
		if (m_StraightCtrl == null)
		{
			m_StraightCtrl = transform.parent.Find("GridParent").GetComponent<StraightCtrl>();
		}	
		
		m_GetClotheTran[0].position = StartVec;
		m_GetClotheImg[0].sprite = GlobalData.Instance.GetClotheShowByID(Serial);
		m_GetClotheRecT[0].sizeDelta = new Vector2(m_GetClotheImg[0].sprite.rect.width * 3,
		                                           m_GetClotheImg[0].sprite.rect.height * 3);
		m_GetClotheTran[0].gameObject.SetActive(true);
	
		if (bHero0)
		{
			m_StraightCtrl.AddStraightTask(m_GetClotheTran[0], m_GetClotheTran[0].localPosition, 
			                               m_Dest0Vec, StraightType.Moving, 0f); 
		}
		else
		{
			m_StraightCtrl.AddStraightTask(m_GetClotheTran[0], m_GetClotheTran[0].localPosition, 
			                               m_Dest1Vec, StraightType.Moving, 0f); 
		}
	}

	/// <summary>
	/// Writes Num as two small digits into the Hero1Num images, clamping anything above 99 to 99.
	/// Example: 47 gives ones 7 and tens (47 - 7) / 10 % 10 = 4. Num must not be negative, since
	/// C#'s % keeps the sign and a negative digit would index outside the sprite list.
	/// </summary>
	public void RefreshHero0Num(int Num)
	{
		// The lookup is keyed on one image but finds all four together, so either Refresh method
		// may run first.
		if (m_Hero0Num01 == null)
		{
			HeadTran = this.transform.Find("Head");
			m_Hero0Num01 = HeadTran.Find("Hero0Num/Num01").GetComponent<Image>();
			m_Hero0Num02 = HeadTran.Find("Hero0Num/Num02").GetComponent<Image>();
			m_Hero1Num03 = HeadTran.Find("Hero1Num/Num03").GetComponent<Image>();
			m_Hero1Num04 = HeadTran.Find("Hero1Num/Num04").GetComponent<Image>();
		}
		
		if (Num > 99)
		{
			m_ClothNum02 = 9;
			m_ClothNum01 = 9;
		}
		else
		{
			m_ClothNum02 = Num % 10;
			m_ClothNum01 = ((Num - m_ClothNum02) / 10) % 10;
		}
		
		m_Hero1Num03.sprite = m_NumSpr_s[m_ClothNum01];
		m_Hero1Num04.sprite = m_NumSpr_s[m_ClothNum02];
	}

	/// <summary>
	/// Same split and clamp as RefreshHero0Num, but fills the Hero0Num images from m_ClothNum03 and
	/// m_ClothNum04.
	/// </summary>
	public void RefreshHero1Num(int Num)
	{
		if (m_Hero0Num01 == null)
		{
			HeadTran = this.transform.Find("Head");
			m_Hero0Num01 = HeadTran.Find("Hero0Num/Num01").GetComponent<Image>();
			m_Hero0Num02 = HeadTran.Find("Hero0Num/Num02").GetComponent<Image>();
			m_Hero1Num03 = HeadTran.Find("Hero1Num/Num03").GetComponent<Image>();
			m_Hero1Num04 = HeadTran.Find("Hero1Num/Num04").GetComponent<Image>();
		}
		
		if (Num > 99)
		{
			m_ClothNum04 = 9;
			m_ClothNum03 = 9;
		}
		else
		{
			m_ClothNum04 = Num % 10;
			m_ClothNum03 = ((Num - m_ClothNum04) / 10) % 10;
		}
		
		m_Hero0Num01.sprite = m_NumSpr_s[m_ClothNum03];
		m_Hero0Num02.sprite = m_NumSpr_s[m_ClothNum04];
	}
	
	/// <summary>
	/// Sends the last words typed on the game-over screen. It requires the socket client to be in
	/// the WORK_NING state, then rejects flagged text by showing the banned note and keeping the
	/// panel open, blank or whitespace-only text, and text over 70 characters, the limit
	/// StringLength shows. Length counts UTF-16 characters, not the UTF-8 bytes sent.
	/// </summary>
	public void OnSubmitText()
	{
		if (Helper.GetSocketClient().GetWorkState() != WORK_STATE_ENUM.WORK_NING)
		{
			m_Confirm.ShowTip(GlobalData.Instance.GetLanContent("Log43"));
			return;
		}
		
		// The online check comes before the click sound, so an offline press gives only the tip.
		m_AudioMgr.PlayDynamicAudioByName(MusicType.UIChange);
		if (GlobalData.Instance.GetSensitiveContent(m_InputField.text))
		{
			m_Sensitive.gameObject.SetActive(true);
		}
		else
		{
			string text = m_InputField.text;
			if (text.Trim().Length == 0)
			{
				m_Confirm.ShowTip(GlobalData.Instance.GetLanContent("Log44"));
				return;
			}
			if (text.Length > 70)
			{
				m_Confirm.ShowTip(GlobalData.Instance.GetLanContent("Log45"));
				return;
			}

			// From here the words count as sent: the commit button gives way to the done mark, and
			// ExitShare will not reopen the panel.
			m_CommitOver.gameObject.SetActive(true);
			m_CommitLast.gameObject.SetActive(false);
			m_AlreadyLastWords = true;
			m_Sensitive.gameObject.SetActive(false);
			m_LastTran.gameObject.SetActive(false);

			// Language 0 uses SendYiyanContent and any other value the CHS variant; both get
			// LayoutCtrl's last-words ID and the text as UTF-8 bytes.
			if (GlobalData.Instance.g_Language == 0)
			{
				Helper.GetSocketClient().SendYiyanContent(m_layoutCtrl.GetLastWordsID(), System.Text.Encoding.UTF8.GetBytes(text));
			}
			else
			{
				Helper.GetSocketClient().SendYiyanContentCHS(m_layoutCtrl.GetLastWordsID(), System.Text.Encoding.UTF8.GetBytes(text));
			}
			
			m_InputField.text = string.Empty;
		}
	}
	
	public void StringLength()
	{
		// Input change callback that shows a live count such as 12/70 while the panel is open.
		if (m_isShowLastWord)
		{
			m_NumFont.GetComponent<Text>().text = m_InputField.text.Length.ToString() +
				"/70";
		}
	}
	
	public void ShowLastWords()
	{
		// Resets the panel to its uncommitted state and opens it; called at game over and by
		// ExitShare when nothing was sent.
		m_CommitOver.gameObject.SetActive(false);
		m_CommitLast.gameObject.SetActive(true);
		
		m_LastTran.gameObject.SetActive(true);
		m_isShowLastWord = true;
	}
	
	public void HidLastWords()
	{
		m_AudioMgr.PlayDynamicAudioByName(MusicType.UIChange);
		m_LastTran.gameObject.SetActive(false);
		m_isShowLastWord = false;
	}
	
	public void ShowVideo()
	{
		// The waiting overlay and pause go up before the ad starts; the ad result handlers take
		// them down.
		m_CallbackUI.gameObject.SetActive(true);
		m_isPause = true;
		PlayVungle();
	}
	
	public void ExitVideo()
	{
		// Declines the offer: closes the watch panel and lets LayoutCtrl show its restart flow.
		m_CanvasMgr.SetBackGround(m_WatchUI, false);
		m_AudioMgr.PlayDynamicAudioByName(MusicType.UIChange);
		m_WatchUI.gameObject.SetActive(false);
		m_layoutCtrl.ShowRestart();
	}
	
	public void ShowCliff()
	{
		// Leaves exactly one of the four notes active, the Cliff one for the current language;
		// language 0 means EN and any other value CN, which ShowWear matches.
		if (GlobalData.Instance.g_Language == 0)
		{
			m_CliffEN.gameObject.SetActive(true);
			m_WearEN.gameObject.SetActive(false);
			m_CliffCN.gameObject.SetActive(false);
			m_WearCN.gameObject.SetActive(false);
		}
		else
		{
			m_CliffEN.gameObject.SetActive(false);
			m_WearEN.gameObject.SetActive(false);
			m_CliffCN.gameObject.SetActive(true);
			m_WearCN.gameObject.SetActive(false);
		}
	}
	
	public void ShowWear()
	{
		if (GlobalData.Instance.g_Language == 0)
		{
			m_CliffEN.gameObject.SetActive(false);
			m_WearEN.gameObject.SetActive(true);
			m_CliffCN.gameObject.SetActive(false);
			m_WearCN.gameObject.SetActive(false);
		}
		else
		{
			m_CliffEN.gameObject.SetActive(false);
			m_WearEN.gameObject.SetActive(false);
			m_CliffCN.gameObject.SetActive(false);
			m_WearCN.gameObject.SetActive(true);
		}
	}
	
	public void ShowGameOver()
	{
		// The game-over tune replaces the music only when music is on, and m_ShowGameAudio records
		// that for RestartGame. ShowGameOverCore reuses the digits ShowNumber stored, so
		// ShowNumber must have run for the final score first. The first-words notice appears only
		// when m_FirstLogin is 0, and DetectionLoad is then called.
		if (m_AudioMgr.m_Music == 1)
		{
			m_AudioMgr.StopConstCurrentMusic();
			m_AudioMgr.PlayConstMusicOnce(MusicType.GameOver);
			m_ShowGameAudio = true;
		}
		
		ShowLastWords();
		ShowHeroCloth();
		ShowGameOverCore();
		
		m_ShowGameOver = true;
		m_GameOver.gameObject.SetActive(true);
		m_ConnectOver.gameObject.SetActive(true);
		if (GlobalData.Instance.m_FirstLogin == 0)
		{
			m_FirstWord.gameObject.SetActive(true);
			GlobalData.Instance.DetectionLoad();
		}
	}
	
	void ShowGameOverCore()
	{
		// Lays out the big score centered on the ones digit's rest position: one digit stays put;
		// two sit at plus and minus 60; three at 110, 0 and -110; four at 165, 55, -55 and -165;
		// five at 188, 94, 0, -94 and -188. Number07 is the ones, 06 the tens, 05 the hundreds, 08
		// the thousands and 09 the ten-thousands. A score of 0, or of 100000 and above, activates
		// no digit.
		if (m_layoutCtrl.m_CurrentScore > 0 && m_layoutCtrl.m_CurrentScore < 10)
		{
			m_Number07.gameObject.SetActive(true);
			m_Number07.localPosition = m_GameCorePos;
		}
		else if (m_layoutCtrl.m_CurrentScore >= 10 && m_layoutCtrl.m_CurrentScore < 100)
		{
			m_Number07.gameObject.SetActive(true);
			m_Number06.gameObject.SetActive(true);
			
			m_Number07.localPosition = m_GameCorePos + new Vector3(60, 0, 0);
			m_Number06.localPosition = m_GameCorePos + new Vector3(-60, 0, 0);
		}
		else if (m_layoutCtrl.m_CurrentScore >= 100 && m_layoutCtrl.m_CurrentScore < 1000)
		{
			m_Number07.gameObject.SetActive(true);
			m_Number06.gameObject.SetActive(true);
			m_Number05.gameObject.SetActive(true);
			
			m_Number07.localPosition = m_GameCorePos + new Vector3(110, 0, 0);
			m_Number06.localPosition = m_GameCorePos + new Vector3(0, 0, 0);
			m_Number05.localPosition = m_GameCorePos + new Vector3(-110, 0, 0);
		}
		else if (m_layoutCtrl.m_CurrentScore >= 1000 && m_layoutCtrl.m_CurrentScore < 10000)
		{
			m_Number07.gameObject.SetActive(true);
			m_Number06.gameObject.SetActive(true);
			m_Number05.gameObject.SetActive(true);
			m_Number08.gameObject.SetActive(true);
			
			m_Number07.localPosition = m_GameCorePos + new Vector3(165, 0, 0);
			m_Number06.localPosition = m_GameCorePos + new Vector3(55, 0, 0);
			m_Number05.localPosition = m_GameCorePos + new Vector3(-55, 0, 0);
			m_Number08.localPosition = m_GameCorePos + new Vector3(-165, 0, 0);
		}
		else if (m_layoutCtrl.m_CurrentScore >= 10000 && m_layoutCtrl.m_CurrentScore < 100000)
		{
			m_Number07.gameObject.SetActive(true);
			m_Number06.gameObject.SetActive(true);
			m_Number05.gameObject.SetActive(true);
			m_Number08.gameObject.SetActive(true);
			m_Number09.gameObject.SetActive(true);
			
			m_Number07.localPosition = m_GameCorePos + new Vector3(188, 0, 0);
			m_Number06.localPosition = m_GameCorePos + new Vector3(94, 0, 0);
			m_Number05.localPosition = m_GameCorePos + new Vector3(0, 0, 0);
			m_Number08.localPosition = m_GameCorePos + new Vector3(-94, 0, 0);
			m_Number09.localPosition = m_GameCorePos + new Vector3(-188, 0, 0);
		}
		
		// Sprites are set for all five, active or not, from the digits ShowNumber stored.
		m_Number05.GetComponent<Image>().sprite = m_NumSpr_b[m_Score100];
		m_Number06.GetComponent<Image>().sprite = m_NumSpr_b[m_Score10];
		m_Number07.GetComponent<Image>().sprite = m_NumSpr_b[m_Score1];
		m_Number08.GetComponent<Image>().sprite = m_NumSpr_b[m_Score1000];
		m_Number09.GetComponent<Image>().sprite = m_NumSpr_b[m_Score10000];
	}
	
	public void RestartGame()
	{
		// Returns to a fresh round: restores the music if the game-over tune took over, clears
		// game-over and last-words state, closes the pause screen through ExitPause, which also
		// sets time scale back to 1, hides every score and drop-count digit so the next Show calls
		// start with none active, zeroes the score, and calls LayoutCtrl.Restart last.
		if (m_ShowGameAudio)
		{
			m_AudioMgr.RevertConstCurrentMusic();
			m_ShowGameAudio = false;
		}
		
		m_AlreadyLastWords = false;
		
		m_AudioMgr.PlayDynamicAudioByName(MusicType.UIChange);
		if (m_layoutCtrl == null)
		{
			m_layoutCtrl = transform.parent.Find("GridParent").GetComponent<LayoutCtrl>();
		}
		
		m_GameOver.gameObject.SetActive(false);
		m_InputField.text = string.Empty;
		ExitPause();
		
		m_ShowGameOver = false;
		m_layoutCtrl.m_DealBug = true;
		
		m_Number01.gameObject.SetActive(false);
		m_Number02.gameObject.SetActive(false);
		m_Number03.gameObject.SetActive(false);
		m_Number04.gameObject.SetActive(false);
		m_NumberMain05.gameObject.SetActive(false);
		
		m_Number05.gameObject.SetActive(false);
		m_Number06.gameObject.SetActive(false);
		m_Number07.gameObject.SetActive(false);
		m_Number08.gameObject.SetActive(false);
		m_Number09.gameObject.SetActive(false);
		
		m_01Number03.gameObject.SetActive(false);
		m_01Number02.gameObject.SetActive(false);
		m_01Number01.gameObject.SetActive(false);
		m_01Number04.gameObject.SetActive(false);
		
		m_02Number03.gameObject.SetActive(false);
		m_02Number02.gameObject.SetActive(false);
		m_02Number01.gameObject.SetActive(false);
		m_02Number04.gameObject.SetActive(false);
		
		m_layoutCtrl.m_CurrentScore = 0;
		
		m_Score1 = 0;
		m_Score10 = 0;
		m_Score100 = 0;
		m_Score1000 = 0;

		m_layoutCtrl.Restart();
	}
	
	public void PressMusic()
	{
		// Toggles background music, swaps the button sprite and saves the new setting through
		// GlobalData. Turning it off stops the current track; turning it on resumes it through
		// RevertConstCurrentMusic.
		if (m_AudioMgr == null)
		{
			m_AudioMgr = transform.parent.GetComponent<AudioMgr>();
		}
		
		if (m_AudioMgr.m_Music == 1)
		{   
			m_Music.GetComponent<Image>().sprite = m_MusicOver; 
         
			m_AudioMgr.m_Music = 0;
			m_AudioMgr.StopConstCurrentMusic();
			
			GlobalData.Instance.SaveMusic(m_AudioMgr.m_Music);
		}
		else
		{
			m_Music.GetComponent<Image>().sprite = m_MusicBlue; 
			
			m_AudioMgr.m_Music = 1;
			m_AudioMgr.RevertConstCurrentMusic();
			
			GlobalData.Instance.SaveMusic(m_AudioMgr.m_Music);
		}
	}
	
	public void PressLoud()
	{
		// Toggles the sound-effect flag, swaps the sprite and saves the flag; unlike PressMusic it
		// stops no sound here.
		if (m_AudioMgr == null)
		{
			m_AudioMgr = transform.parent.GetComponent<AudioMgr>();
		}
		
		if (m_AudioMgr.m_Loud == 1)
		{
			m_Loud.GetComponent<Image>().sprite = m_LoudOver; 
			
			m_AudioMgr.m_Loud = 0;
			GlobalData.Instance.SaveLoud(m_AudioMgr.m_Loud);
		}
		else
		{
			m_Loud.GetComponent<Image>().sprite = m_LoudBlue; 
			
			m_AudioMgr.m_Loud = 1;
			GlobalData.Instance.SaveLoud(m_AudioMgr.m_Loud);
		}
	}
	
	public void PressLast()
	{
		// Odd counts hide the barrage and show the off sprite, even counts show it again, so the
		// first press hides it.
		m_AudioMgr.PlayDynamicAudioByName(MusicType.UIChange);
		m_LastWordNum ++;
		if (m_LastWordNum % 2 == 1)
		{
			m_Barrage.gameObject.SetActive(false);
			m_LastPause.GetComponent<Image>().sprite = m_LastWordOver; 
		}
		else
		{
			m_Barrage.gameObject.SetActive(true);
			m_LastPause.GetComponent<Image>().sprite = m_LastWordBlue; 
		}
	}
	
	public void ExitPause()
	{
		// Resumes play: restores Time.timeScale to 1 and sets LayoutCtrl's three m_EaAudio flags.
		// RestartGame also calls it even when the pause screen is closed.
		m_CanvasMgr.SetBackGround(m_Pause, false);
		m_AudioMgr.PlayDynamicAudioByName(MusicType.UIChange);
		m_isPause = false;
		m_Pause.gameObject.SetActive(false);
		
		Time.timeScale = 1f;
		
		m_layoutCtrl.m_EaAudio01 = true;
		m_layoutCtrl.m_EaAudio02 = true;
		m_layoutCtrl.m_EaAudio03 = true;
	}
	
	public void ReLoadGame()
	{
		// Time.timeScale is global and survives a scene load, so it is set back to 1 before
		// reloading; otherwise a reload from the pause screen would start frozen.
		m_AudioMgr.PlayDynamicAudioByName(MusicType.UIChange);
		Time.timeScale = 1f;
		
		SceneManager.LoadScene("main");
	}
	
	public void EnterPause()
	{
		// Freezes time and stops four looping effects; PressCamera stops the same effects but
		// leaves time running.
		m_AudioMgr.PlayDynamicAudioByName(MusicType.UIChange);
		m_isPause = true;
		m_Pause.gameObject.SetActive(true);
		m_CanvasMgr.SetBackGround(m_Pause, true);
		Time.timeScale = 0f;
		
		m_AudioMgr.StopConstMusic(MusicType.Puteng01);
		m_AudioMgr.StopConstMusic(MusicType.Puteng02);
		m_AudioMgr.StopConstMusic(MusicType.Puteng03);
		m_AudioMgr.StopConstMusic(MusicType.Wa);
	}
	
	/// <summary>
	/// Draws the in-game score and stores its digits for ShowGameOverCore. Digits are placed around
	/// Number03's rest spot: two at plus and minus 28; three at 56.9, -1.1 and -60; four at 84.2,
	/// 26.2, -31.8 and -89.8; five at 120, 60, 0, -60 and -120. It only activates digits, and
	/// RestartGame hides them all.
	/// </summary>
	public void ShowNumber()
	{
		if (m_layoutCtrl == null)
		{
			m_layoutCtrl = transform.parent.Find("GridParent").GetComponent<LayoutCtrl>();
		}
		
		if (m_layoutCtrl.m_CurrentScore > 0 && m_layoutCtrl.m_CurrentScore < 10)
		{
			m_Number03.gameObject.SetActive(true);
			m_Number03.localPosition = m_NumBegin;
		}
		else if (m_layoutCtrl.m_CurrentScore >= 10 && m_layoutCtrl.m_CurrentScore < 100)
		{
			m_Number03.gameObject.SetActive(true);
			m_Number02.gameObject.SetActive(true);

			m_Number03.localPosition = m_NumBegin + new Vector3(28f, 0, 0);
			m_Number02.localPosition = m_NumBegin - new Vector3(28f, 0, 0);
		}
		else if (m_layoutCtrl.m_CurrentScore >= 100 && m_layoutCtrl.m_CurrentScore < 1000)
		{
			m_Number03.gameObject.SetActive(true);
			m_Number02.gameObject.SetActive(true);
			m_Number01.gameObject.SetActive(true);
			
			m_Number03.localPosition = m_NumBegin + new Vector3(56.9f, 0, 0);
			m_Number02.localPosition = m_NumBegin - new Vector3(1.1f, 0, 0);
			m_Number01.localPosition = m_NumBegin - new Vector3(60f, 0, 0);
		}
		else if (m_layoutCtrl.m_CurrentScore >= 1000 && m_layoutCtrl.m_CurrentScore < 10000)
		{
			m_Number03.gameObject.SetActive(true);
			m_Number02.gameObject.SetActive(true);
			m_Number01.gameObject.SetActive(true);
			m_Number04.gameObject.SetActive(true);
			
			m_Number03.localPosition = m_NumBegin + new Vector3(84.2f, 0, 0);
			m_Number02.localPosition = m_NumBegin + new Vector3(26.2f, 0, 0);
			m_Number01.localPosition = m_NumBegin - new Vector3(31.8f, 0, 0);
			m_Number04.localPosition = m_NumBegin - new Vector3(89.8f, 0, 0);
		}
		else if (m_layoutCtrl.m_CurrentScore >= 10000 && m_layoutCtrl.m_CurrentScore < 100000)
		{
			m_Number03.gameObject.SetActive(true);
			m_Number02.gameObject.SetActive(true);
			m_Number01.gameObject.SetActive(true);
			m_Number04.gameObject.SetActive(true);
			m_NumberMain05.gameObject.SetActive(true);

			m_Number03.localPosition = m_NumBegin + new Vector3(120f, 0, 0);
			m_Number02.localPosition = m_NumBegin + new Vector3(60f, 0, 0);
			m_Number01.localPosition = m_NumBegin;
			m_Number04.localPosition = m_NumBegin - new Vector3(60, 0, 0);
			m_NumberMain05.localPosition = m_NumBegin - new Vector3(120, 0, 0);
		}
		
		// Digit split, for example 4321: ones 1, tens (4321 - 1) / 10 % 10 = 2, hundreds (4321 - 1
		// - 20) / 100 % 10 = 3, thousands (4300 - 300) / 1000 % 10 = 4, ten-thousands 4000 / 10000
		// % 10 = 0. The final % 10 keeps each index within 0 to 9 for non-negative scores.
		m_Score1 = m_layoutCtrl.m_CurrentScore % 10;
		m_Score10 = (m_layoutCtrl.m_CurrentScore - m_Score1) / 10 % 10;
		m_Score100 = (m_layoutCtrl.m_CurrentScore - m_Score1 - m_Score10 * 10) / 100 % 10;
		m_Score1000 = (m_layoutCtrl.m_CurrentScore - m_Score1 - m_Score10 * 10 - m_Score100 * 100) / 1000 % 10;
		m_Score10000 = (m_layoutCtrl.m_CurrentScore - m_Score1 - m_Score10 * 10 - m_Score100 * 100 - m_Score1000 * 1000) / 10000 % 10;
		
		m_Number01.GetComponent<Image>().sprite = m_NumSpr_b[m_Score100];
		m_Number02.GetComponent<Image>().sprite = m_NumSpr_b[m_Score10];
		m_Number03.GetComponent<Image>().sprite = m_NumSpr_b[m_Score1];
		m_Number04.GetComponent<Image>().sprite = m_NumSpr_b[m_Score1000];
		m_NumberMain05.GetComponent<Image>().sprite = m_NumSpr_b[m_Score10000];
	}
	
	void ShowHeroCloth()
	{
		// Game-over drop counters in small digits, up to four each. Hero0DropClothes goes to the
		// m_02Number images centered on m_GMCloth01, and Hero1DropClothes to the m_01Number images
		// centered on m_GMCloth02. Offsets: two digits at plus and minus 15, three at 25, 0 and
		// -25, four at 39.2, 13, -13 and -39.2. Counts of 0, or of 10000 and above, activate no
		// digit.
		if (m_layoutCtrl.Hero0DropClothes > 0 && m_layoutCtrl.Hero0DropClothes < 10)
		{
			m_02Number03.gameObject.SetActive(true);
			m_02Number03.localPosition = m_GMCloth01;
		}
		else if (m_layoutCtrl.Hero0DropClothes >= 10 && m_layoutCtrl.Hero0DropClothes < 100)
		{
			m_02Number03.gameObject.SetActive(true);
			m_02Number02.gameObject.SetActive(true);
			
			m_02Number03.localPosition = m_GMCloth01 + new Vector3(15, 0, 0);
			m_02Number02.localPosition = m_GMCloth01 - new Vector3(15, 0, 0);
		}
		else if (m_layoutCtrl.Hero0DropClothes >= 100 && m_layoutCtrl.Hero0DropClothes < 1000)
		{
			m_02Number03.gameObject.SetActive(true);
			m_02Number02.gameObject.SetActive(true);
			m_02Number01.gameObject.SetActive(true);
			
			m_02Number03.localPosition = m_GMCloth01 + new Vector3(25, 0, 0);
			m_02Number02.localPosition = m_GMCloth01 + new Vector3(0, 0, 0);
			m_02Number01.localPosition = m_GMCloth01 - new Vector3(25, 0, 0);
		}
		else if (m_layoutCtrl.Hero0DropClothes >= 1000 && m_layoutCtrl.Hero0DropClothes < 10000)
		{
			m_02Number03.gameObject.SetActive(true);
			m_02Number02.gameObject.SetActive(true);
			m_02Number01.gameObject.SetActive(true);
			m_02Number04.gameObject.SetActive(true);
			
			m_02Number03.localPosition = m_GMCloth01 + new Vector3(39.2f, 0, 0);
			m_02Number02.localPosition = m_GMCloth01 + new Vector3(13, 0, 0);
			m_02Number01.localPosition = m_GMCloth01 - new Vector3(13, 0, 0);
			m_02Number04.localPosition = m_GMCloth01 - new Vector3(39.2f, 0, 0);
		}

		//Hero1
		if (m_layoutCtrl.Hero1DropClothes > 0 && m_layoutCtrl.Hero1DropClothes < 10)
		{
			m_01Number03.gameObject.SetActive(true);
			m_01Number03.localPosition = m_GMCloth02;
		}
		else if (m_layoutCtrl.Hero1DropClothes >= 10 && m_layoutCtrl.Hero1DropClothes < 100)
		{
			m_01Number03.gameObject.SetActive(true);
			m_01Number02.gameObject.SetActive(true);
			
			m_01Number03.localPosition = m_GMCloth02 + new Vector3(15, 0, 0);
			m_01Number02.localPosition = m_GMCloth02 - new Vector3(15, 0, 0);
		}
		else if (m_layoutCtrl.Hero1DropClothes >= 100 && m_layoutCtrl.Hero1DropClothes < 1000)
		{
			m_01Number03.gameObject.SetActive(true);
			m_01Number02.gameObject.SetActive(true);
			m_01Number01.gameObject.SetActive(true);
			
			m_01Number03.localPosition = m_GMCloth02 + new Vector3(25, 0, 0);
			m_01Number02.localPosition = m_GMCloth02 + new Vector3(0, 0, 0);
			m_01Number01.localPosition = m_GMCloth02 - new Vector3(25, 0, 0);
		}
		else if (m_layoutCtrl.Hero1DropClothes >= 1000 && m_layoutCtrl.Hero1DropClothes < 10000)
		{
			m_01Number03.gameObject.SetActive(true);
			m_01Number02.gameObject.SetActive(true);
			m_01Number01.gameObject.SetActive(true);
			m_01Number04.gameObject.SetActive(true);
			
			m_01Number03.localPosition = m_GMCloth02 + new Vector3(39.2f, 0, 0);
			m_01Number02.localPosition = m_GMCloth02 + new Vector3(13, 0, 0);
			m_01Number01.localPosition = m_GMCloth02 - new Vector3(13, 0, 0);
			m_01Number04.localPosition = m_GMCloth02 - new Vector3(39.2f, 0, 0);
		}		
		
		//Hero0
		m_Hero01 = m_layoutCtrl.Hero0DropClothes % 10;
		// Same split as ShowNumber; for example 305 gives ones 5, tens 0, hundreds 3 and thousands
		// 0.
		m_Hero02 = (m_layoutCtrl.Hero0DropClothes - m_Hero01) / 10 % 10;
		m_Hero03 = (m_layoutCtrl.Hero0DropClothes - m_Hero01 - m_Hero02 * 10) / 100 % 10;
		m_Hero04 = (m_layoutCtrl.Hero0DropClothes - m_Hero01 - m_Hero02 * 10 - m_Hero03 * 100) / 1000 % 10;
		
		m_02Number01.GetComponent<Image>().sprite = m_NumSpr_s[m_Hero03];
		m_02Number02.GetComponent<Image>().sprite = m_NumSpr_s[m_Hero02];
		m_02Number03.GetComponent<Image>().sprite = m_NumSpr_s[m_Hero01];
		m_02Number04.GetComponent<Image>().sprite = m_NumSpr_s[m_Hero04];
		
		//Hero1
		m_Hero11 = m_layoutCtrl.Hero1DropClothes % 10;
		m_Hero12 = (m_layoutCtrl.Hero1DropClothes - m_Hero11) / 10 % 10;
		m_Hero13 = (m_layoutCtrl.Hero1DropClothes - m_Hero11 - m_Hero12 * 10) / 100 % 10;
		m_Hero14 = (m_layoutCtrl.Hero1DropClothes - m_Hero11 - m_Hero12 * 10 - m_Hero13 * 100) / 1000 % 10;
		
		m_01Number01.GetComponent<Image>().sprite = m_NumSpr_s[m_Hero13];
		m_01Number02.GetComponent<Image>().sprite = m_NumSpr_s[m_Hero12];
		m_01Number03.GetComponent<Image>().sprite = m_NumSpr_s[m_Hero11];
		m_01Number04.GetComponent<Image>().sprite = m_NumSpr_s[m_Hero14];
	}
	
	public void EnterShare()
	{
		// Game-over share: hides the last-words panel and shows the share caption in the same
		// frame, so the caption appears in the capture, then grabs the whole screen into
		// Screenshot.png. CaptureByRect opens the Share panel when done, and ScreenShotShare picks
		// that file while the panel is open.
		HidLastWords();
		m_ShaTex.gameObject.SetActive(true);
		m_AudioMgr.PlayDynamicAudioByName(MusicType.UIChange);
		fileName = Application.persistentDataPath + "/Screenshot.png";
		StartCoroutine(CaptureByRect(new Rect(0, 0, Screen.width, Screen.height), fileName));
	}
	
	public void ExitShare()
	{
		// Closes the share panel and caption, reopening the last-words entry only if nothing was
		// sent.
		if (!m_AlreadyLastWords)
		{
			ShowLastWords();
		}

		m_ShaTex.gameObject.SetActive(false);
		m_AudioMgr.PlayDynamicAudioByName(MusicType.UIChange);
		m_Share.gameObject.SetActive(false);
	}
	
	void Update()
	{
		//Drag and Drop Scroll
		if (Input.GetMouseButtonUp(0))
		{
			// Releasing the left mouse button ends a drag, so the snap target is chosen then;
			// MoveFrameTarget runs every frame and returns at once when no target is pending.
			AutoScroll();
		}
		MoveFrameTarget();
	}
	
	public void HideFirstWords()
	{
		// Dismisses the notice that ShowGameOver opens on first login.
		m_FirstWord.gameObject.SetActive(false);
	}
}
