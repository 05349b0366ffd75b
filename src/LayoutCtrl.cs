/*
 * Runs the main board of a two-hero game: it loads art and prefabs, builds the board, dresses the
 * heroes, and resets everything for a new run. It also handles drifting clouds, a distance
 * milestone and the saved best score. Awake loads resources, finds child objects and places the
 * background panels. Start runs after every Awake, wires up the sibling UI and the hero children,
 * then calls GridInit before HeroInit, because HeroInit reads the hero tiles from the board map.
 * Restart sends eagles, feathers, items, tiles and clouds back to their recycle lists, resets the
 * scalar state and calls the same two builders. The cloud and milestone movers scale their steps
 * by Time.deltaTime and are meant to be called once a frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class LayoutCtrl : MonoBehaviour 
{
	[HideInInspector]
	public int 		m_HighScore = 0;		// 最高分数

	[HideInInspector]
	public int		m_CurrentScore = 0;	// 当前分数

	const int 		m_StartX = -655;
	const int 		m_StartY = -586;
	const int 		m_iRow = 12;
	/// <summary>
	/// A cloud whose x passes this value is moved back to m_fRightLimit, so clouds drift toward +x
	/// and wrap around.
	/// </summary>
	const float 	m_fLeftLimit = 1000.0f;			// 理论屏幕左边界
	/// <summary>
	/// The milestone is hidden once its x drops below this value.
	/// </summary>
	const float 	m_fRightLimit = -1000.0f;		// 理论屏幕右边界
	/// <summary>
	/// Start tile serials for the two heroes. Awake and Restart copy them into m_iHero0Serial and
	/// m_iHero1Serial, replacing the field initialisers 5 and 106.
	/// </summary>
	const int 		m_iHero0ConstSerial = 205;
	const int 		m_iHero1ConstSerial = 306;
	const int 		m_iLines = 18;		//界面显示的最大行号
	const int 		m_iMaxRowNum = 100;		//prefab中一个list包含格子数量限制
	/// <summary>
	/// Bounds for the random cloud countdown. m_iMaxCloudInt * 100 also gives the right end of a
	/// new cloud's x range, which runs from m_CloudLimit (-1000) to 1000.
	/// </summary>
	const int 		m_iMinCloudInt = 3;
	const int 		m_iMaxCloudInt = 10;
	/// <summary>
	/// Bounds for a cloud's drift speed, in units per second.
	/// </summary>
	const int 		m_iCloudMaxSpeed = 20;
	const int 		m_iCloudMinSpeed = 10;
	const int 		m_CloudLimit = -1000;
	const float 	m_GetCloTimeCon = 0.27f;
	const float 	m_WhiteCloTimeCon = 0.15f;
	const int 		m_iNorWidth = 120;
	const int 		m_iNorHeight = 160;
	const float 	m_fMovingSpeedXCon = 220.0f;
	const float 	m_fMovingSpeedConst = 500.0f;
	const float 	m_fYRisingTCon = 0.5f;
	/// <summary>
	/// Base y of the lower background panels; the upper panels sit one panel height above it.
	/// </summary>
	const float		m_LowerPosY = 300.0f;
	const float 	m_SpeedChange = 0.05f;
	const float 	m_MinFeaAlpha = 0.4f;
	const float		m_UpHeroOffsetX = 65.0f;
	const float 	m_DownHeroOffsetX = 90.0f;
	const float 	m_UpHeroOffsetY = 190.0f;
	const float 	m_DownHeroOffsetY = 150.0f;
	const float 	m_MinLeftX = -600.0f;
	/// <summary>
	/// Added to hero 1's x to place a new milestone ahead of it while m_CatchEagle is false.
	/// </summary>
	const float 	m_MaxRightX = 600.0f;
	const int 		m_FallRotMin = 3;
	const int 		m_FallRotMax = 10;
	const float 	m_MinFlyTime = 1.5f;
	const float		m_MaxLimit = 595.0f;
	const float		m_BottomPosY = -190.0f;

	AudioMgr					m_AudioMgr = null;
	List<int>					m_Hero0_0List = new List<int>();
	List<int>					m_Hero0_1List = new List<int>();
	List<int>					m_Hero0_2List = new List<int>();
	List<int>					m_Hero0_3List = new List<int>();
	List<int>					m_Hero0_4List = new List<int>();
	List<int>					m_Hero1_0List = new List<int>();
	List<int>					m_Hero1_1List = new List<int>();
	List<int>					m_Hero1_2List = new List<int>();
	List<int>					m_Hero1_3List = new List<int>();
	List<int>					m_Hero1_4List = new List<int>();
	Object						m_NorObj = null;
	/// <summary>
	/// Holds Back0 to Back11, indexed by the number in the file name.
	/// </summary>
	Sprite[]					m_BackSpr = new Sprite[12];
	Sprite						m_PackSpr = null;
	Sprite						m_ChestHairSpr = null;
	Object 						m_ChestHairObj = null;
	Transform					m_ChestHair0Tran = null;
	Transform					m_ChestHair1Tran = null;
	Object						m_ItemsObj = null;
	Transform 					m_BackPaTran = null;
	Transform					m_ItemsPaTran = null;
	BezierCtrl					m_BezierCtrl = null;
	UICtrl 						m_UICtrl = null;
	int							m_iCurSerial;
	int							m_iHero0Serial = 5;
	int							m_iHero1Serial = 106;
	/// <summary>
	/// Only its length is read here: nine poses, keyed 0 to 8 in the hero sprite maps.
	/// </summary>
	int[]						HeroAnimDelta = new int[9]{0,1,2,3,4,5,6,7,8};
	/// <summary>
	/// Starts at m_iLines, and Restart sets it back there.
	/// </summary>
	int							m_iCurLine = m_iLines;
	/// <summary>
	/// Tile transforms keyed by tile serial. Hero, cloud and milestone positions are read from it,
	/// so the serials they use must be present.
	/// </summary>
	Dictionary<int, Transform>	m_GridMap = new Dictionary<int, Transform>();		//格子集
	/// <summary>
	/// Tiles taken off the board. Restart moves every board tile here before the board is rebuilt.
	/// </summary>
	List<Transform>				m_RecGridList = new List<Transform>();
	Dictionary<int, Image>		m_ItemsMap = new Dictionary<int, Image>();
	List<Transform>				m_RecListItems = new List<Transform>();
	Transform					m_HeroParentTran = null;
	Transform					m_Hero0Tran = null;
	Transform					m_Hero1Tran = null;
	Image						m_Hero0Img = null;
	Image						m_Hero1Img = null;
	Collider					m_Hero0Col = null;
	Collider					m_Hero1Col = null;
	/// <summary>
	/// One image per clothing slot, taken from the first five children of each hero in Start.
	/// </summary>
	Image[]						m_Hero0Suit = new Image[5];
	Image[]						m_Hero1Suit = new Image[5];
	Dictionary<int, int>		m_GridClothesMap = new Dictionary<int, int>();
	Dictionary<int, GridType>	m_GridTypeMap = new Dictionary<int, GridType>();
	Object						m_CloudObj = null;
	Transform 					m_CloudPar = null;
	List<RaycastResult>			m_RaycastResults = new List<RaycastResult>();
	PointerEventData 			m_Pointer = new PointerEventData(EventSystem.current);
	Transform 					m_Huicheng0Tran = null;
	Transform 					m_Huicheng1Tran = null;
	Transform 					m_StretchClotheTran = null;
	float 						m_fStretchCurT = 0.0f;
	float 						m_fStretchTime = 0.17f;
	float						m_fShrinkTime = 0.06f;
	float						m_fStretchScale = 1.5f;
	float						m_fShrinkScale = 0.7f;
	Image 						m_WhiteImg = null;
	Material					m_WhiteMat = null;
	Transform 					m_ScaleCloTran = null;
	Image						m_ScaleImg = null;
	float 						m_GetCloTime = 0.0f;
	bool 						m_bGetting = false;
	float 						m_WhiteCloTime = 0.0f;
	/// <summary>
	/// Each showing cloud with its drift speed. CloudMove walks this map on every call.
	/// </summary>
	Dictionary<Transform, float>
								m_CloudShowingMap = new Dictionary<Transform, float>();
	/// <summary>
	/// The showing cloud keyed by the row serial it was spawned on, so CloudRecycle can find it by
	/// row.
	/// </summary>
	Dictionary<int, Transform>	m_CloudShowingIDMap = new Dictionary<int, Transform>();
	/// <summary>
	/// Hidden clouds waiting for reuse by CloudCreate.
	/// </summary>
	List<Transform>				m_CloudRecList = new List<Transform>();
	Sprite[]					m_CloudSpr = new Sprite[6];
	/// <summary>
	/// Countdown of CloudCreate calls until the next cloud appears. Starting at 4, the fifth call
	/// spawns one.
	/// </summary>
	int							m_iCloudGridRan = 4;
	Transform 					m_IdleEagleParTran = null;
	/// <summary>
	/// Offset of each shadow from its hero: 1 to the right and 8 down.
	/// </summary>
	Vector3						m_ShaOriVec = new Vector3(1.0f, -8.0f, 0.0f);
	bool						m_Hero0Ctrled = true;
	/// <summary>
	/// Sibling indices saved in Start, so Restart can restore the draw order of the idle eagles and
	/// the heroes.
	/// </summary>
	int							m_iUpperIndex = 0;
	int							m_iLowerIndex = 0;
	Texture2D 					m_TransTexture = null;
	/// <summary>
	/// Body sprites keyed by pose number, filled in Start.
	/// </summary>
	Dictionary<int, Sprite>		m_Hero0SprMap = new Dictionary<int, Sprite>();
	Dictionary<int, Sprite>		m_Hero1SprMap = new Dictionary<int, Sprite>();
	bool						m_bHero0ChestHair = true;
	bool						m_bHero1ChestHair = true;
	Transform 					m_Shadow0Tran = null;
	Transform 					m_Shadow1Tran = null;
	Material					m_Hero0Shadow = null;
	Material					m_Hero1Shadow = null;
	LayoutType					m_LayoutType = LayoutType.whole;
	bool						m_bRestart = false;
	bool						m_HeroMoving = false;
	LayerMask					m_UISpecialMask = 0;
	GameObject					m_RestartObj = null;
	bool						m_CameMovSuc = true;
	int							m_iNotMovingLines = 2;
	bool						m_TipsShowing = false;
	LayerMask					m_HeroMask = 0;
	/// <summary>
	/// m_ExCD comes from the settings in Start, while Restart sets m_ExchangeCD to 2.
	/// </summary>
	int							m_ExchangeCD = 2;
	int							m_ExCD = 2;
	float						m_fMovingSpeedX = 0.0f;
	float						m_HorizontalLength = 0.0f;
	float						m_VerticalLength = 0.0f;
	float						m_fMovingSpeedY = 0.0f;
	float						m_fSlidingFactor = 10.0f;
	float						m_fYRisingT = 0.0f;
	float						m_fHorizontal = 40.0f;
	string						m_Hero0Name = "Adel";
	string						m_Hero1Name = "Bernstein";
	Confirm 					m_Confirm = null;
	float 						m_fHorizontalMove = 0.0f;
	Transform					m_UpperBack0 = null;
	Transform					m_UpperBack1 = null;
	Transform					m_LowerBack0 = null;
	Transform					m_LowerBack1 = null;
	Dictionary<int, bool>		m_EagleNestDic = new Dictionary<int, bool>();
	List<int>					m_NestOrderList = new List<int>();
	float						m_NestOffset = 0.15f;
	List<Transform>				m_FlyEagleList = new List<Transform>();
	List<EagleState>			m_EagleStateList = new List<EagleState>();
	List<Transform>				m_EagleShadowList = new List<Transform>();
	List<Transform>				m_RecycleShadowList = new List<Transform>();
	List<Transform> 			m_RecycleEagle = new List<Transform>();
	List<Vector2> 				m_OriginPosList = new List<Vector2>();
	List<float>					m_TargetPosList = new List<float>();
	List<float> 				m_EagleAnimTimeList = new List<float>();
	List<int>					m_EagleOrderList = new List<int>();
	List<int>					m_EagleFrameList = new List<int>();
	List<bool>					m_BeCaught = new List<bool>();
	List<float> 				m_FlySpeedX = new List<float>();
	List<int> 					m_SpeedReverse = new List<int>();
	List<float> 				m_EagleMoveX = new List<float>();
	bool						m_CatchEagle = false;
	Transform 					m_EagleParent = null;
	Transform 					m_EaglePrefab = null;
	Vector3 					m_ShadowOffset = new Vector3(20.0f, -30.0f);
	Transform 					m_EagleShadowPref = null;
	List<Sprite> 				m_NestList = null;
	List<Sprite> 				m_EmpNestList = null;
	List<Sprite> 				m_EagleList0 = null;
	List<Sprite> 				m_EagleList1 = null;
	List<Sprite> 				m_EagleList2 = null;
	float						m_FirStateRate = 0.5f;
	float 						m_SecStateRate = 0.3f;
	float 						m_ThirStateRate = 0.2f;
	float						m_EagleOffset0 = 0.08f;
	float						m_EagleOffset1 = 0.3f;
	float						m_EagleOffset2 = 0.5f;
	int							m_FrameSingle = 9;
	Sprite 						m_FallEagle = null;
	Transform 					m_FeaParent = null;
	Transform 					m_FeaPrefab = null;
	List<Transform>				m_FeaTranList = new List<Transform>();
	List<Transform>				m_FeaRecList = new List<Transform>();
	List<float> 				m_FeaOriginX = new List<float>();
	List<int> 					m_FeaOrderList = new List<int>();
	List<Sprite> 				m_FeatherList = null;
	List<int> 					m_FeaReverse = new List<int>();
	List<float> 				m_FeaAlphaList = new List<float>();
	List<float>					m_FeaAnimList = new List<float>();
	List<float> 				m_FeaTargetList = new List<float>();
	float						m_FeaAnimOffset = 0.12f;
	float						m_FeaShift = 100.0f;
	float						m_FeaVerSpeed = 80.0f;
	float						m_FeaAlphaChange = 0.03f;
	float						m_FeaTotalSpeed = 2.0f;
	int							m_MinFeaNum0 = 4;
	int							m_MaxFeaNum0 = 8;
	int							m_MinFeaNum1 = 2;
	int							m_MaxFeaNum1 = 4;
	int							m_MinFeaNum2 = 1;
	int							m_MaxFeaNum2 = 3;
	Vector3						m_Hero0OriginPos = Vector3.zero;
	Vector3						m_TranOriginPos = Vector3.zero;
	float 						m_RotTime0 = 1.0f;
	bool 						m_FirstRot0 = true;
	float 						m_RotTime1 = 1.0f;
	bool 						m_FirstRot1 = true;
	[HideInInspector]
	public int					Hero0DropClothes = 0;
	[HideInInspector]
	public int					Hero1DropClothes = 0;
	Vector3						m_EagleFlyOriginPos = Vector3.zero;
	float						m_EagleLastMoveY = 0.0f;
	float						m_EagleMoveY = 0.0f;
	float 						m_ConRotSpeed0 = 0.3f;
	float 						m_ConRotSpeed1 = 0.4f;
	int							m_RotDirec;
	List<float> 				m_EagleFlyTimer = new List<float>();
	int 						m_EagleRot;
	int 						m_Hero0Rot;
	int 						m_Hero1Rot;
	int 						m_UpGrid = 0;
	int 						m_RefreshGrid;
	Transform					m_CurEagle = null;
	Transform 					m_RotPoint0 = null;
	Transform 					m_RotPoint1 = null;
	float 						m_RotTimer0 = 0.0f;
	float 						m_RotTimer1 = 0.0f;
	float 						m_RotSpeed0 = 0.0f;
	float 						m_RotSpeed1 = 0.0f;
	List<int> 					m_EagleTotalTime = new List<int>();
	int 						m_MinTotalFly = 12;
	int 						m_MaxTotalFly = 21;
	int 						m_ShiftGrid = 1;
	float 						m_HeroFlyTime = 0.0f;
	float 						m_TotalSpeed0 = 9.0f;
	float 						m_TotalSpeed1 = 7.0f;
	float 						m_TotalSpeed2 = 6.0f;
	float						m_EagleUpSpeed = 60.0f;
	float						m_EagleDownSpeed = 120.0f;
	bool 						m_CanLand = false;
	Transform 					m_FallenEagle = null;
	Transform 					m_FallenShadow = null;
	int 						m_LastWaitTime = 0;
	[HideInInspector]
	public bool					m_AlreadyPlay = false;
	int							m_LastWordsID = 0;
	/// <summary>
	/// The milestone's current and top speeds. Restart and the hide step in MileStoneMove put both
	/// back to 400 and 700.
	/// </summary>
	float 						m_MileSpeedStart = 400.0f;
	float 						m_MileSpeedEnd = 700.0f;
	int 						m_LastTemp = 0;
	/// <summary>
	/// Scratch fields, overwritten on each use by the cloud and milestone routines.
	/// </summary>
	Transform					m_TempTran = null;
	float						m_fSpeedTemp = 0.0f;
	Transform					m_MileStone = null;
	Text						m_MileText = null;
	bool						m_ShowMile = false;
	int							m_DropOffset = 40;
	/// <summary>
	/// ShowMileStone takes the milestone's y from the tile at m_PosSerial - 900.
	/// </summary>
	int							m_PosSerial = 0;
	float						m_fHorizontalMoveTime = 0.625f;
	Vector3						m_MoveDestVec = new Vector3(0.0f, 0.0f, 0.0f);
	float 						m_PassTime = 0.0f;
	bool						m_Left = true;
	bool						m_BeCreated = false;
	[HideInInspector]
	public bool					m_EaAudio00 = false;
	[HideInInspector]
	public bool					m_EaAudio01 = false;
	[HideInInspector]
	public bool					m_EaAudio02 = false;
	[HideInInspector]
	public bool					m_EaAudio03 = false;
	List<int>					m_NewPackList = new List<int>();
	DanmuMgr					m_DanmuMgr = null;
	float 						m_fDanmuInterval = 8.0f;
	Sprite 						m_TempSpr = null;
	/// <summary>
	/// Replaced by the values from GlobalData's rule 0 in Awake and again in Restart.
	/// </summary>
	float 						m_ClothBigRan = 85.0f;
	float 						m_ClothOddRan = 85.0f;
	float 						m_ClothSmallRan = 85.0f;
	int							m_layerSum = 600;
	bool						m_bPressOnUISpecial = false;
	[HideInInspector]
	public	bool				m_DealBug = false;
	List<int>					m_EagLineList = new List<int>();
	/// <summary>
	/// The total number of clothes hero 0 holds: the sizes of its five slot lists added together.
	/// HeroInit sends this count to the UI.
	/// </summary>
	public int HERO0NUM{get{return m_Hero0_0List.Count + m_Hero0_1List.Count + m_Hero0_2List.Count + m_Hero0_3List.Count + m_Hero0_4List.Count;}}
	public int HERO1NUM{get{return m_Hero1_0List.Count + m_Hero1_1List.Count + m_Hero1_2List.Count + m_Hero1_3List.Count + m_Hero1_4List.Count;}}
	List<int>					m_EagPowList = new List<int>();
	List<int>					m_EagPosList = new List<int>();
	List<int>					m_PackLineList = new List<int>();
	List<int>					m_PackPowList = new List<int>();
	List<int>					m_PackPosList = new List<int>();
	bool 						m_StartToExc = false;
	int 						m_DanmuID;
	float 						m_fDanmuTime;
	int 						m_EagIndexTwo = 11;
	bool						m_isArrive = false;
	bool 						m_isChangeRan = false;
	bool 						m_isAlreadySix = false;
	int 						m_EagIndexFour = 0;
	int 						m_PackIndexTwo = 0;
	int							m_PackIndexFour = 0;
	/// <summary>
	/// The board root's local position as Start found it. Restart moves the view back there.
	/// </summary>
	Vector3						m_RootOriginPos = Vector3.zero;

	public int GetLastWordsID()
	{
		return m_LastWordsID;
	}

	/// <summary>
	/// Runs before Start and relies only on the parent's AudioMgr and this object's own children.
	/// InitValues is called last, after the hero serials and rule values are set.
	/// </summary>
	void Awake()
	{
		GetBestScore();
		m_AudioMgr = this.transform.parent.GetComponent<AudioMgr>();
		m_PackSpr = Resources.Load("Textures/Items/Package", typeof(Sprite)) as Sprite;
		m_ChestHairSpr = Resources.Load("Textures/Items/ChestHair", typeof(Sprite)) as Sprite;
		m_TransTexture = Resources.Load("Textures/Items/Transparent", typeof(Texture2D)) as Texture2D;
		m_ChestHairObj = Resources.Load("Prefabs/ChestHair");
		m_ItemsObj = Resources.Load("Prefabs/Items");
		// When Nor is already loaded, the null check leaves it and the back sprites as they are.
		if(null == m_NorObj)
		{
			m_NorObj = Resources.Load("Prefabs/Nor");
			for(int i = 0; i < m_BackSpr.Length; ++i)
			{
				// A missing file leaves a null entry here, because Resources.Load returns null and
				// "as Sprite" passes that through.
				m_BackSpr[i] = Resources.Load("Textures/Items/Back" + i, typeof(Sprite)) as Sprite;
			}
		}
		LoadCloud();
		m_BackPaTran = this.transform.Find("Back");
		m_ItemsPaTran = this.transform.Find("Items");
		m_BezierCtrl = GetComponent<BezierCtrl>();
		m_MileStone = this.transform.Find("Milestone");
		m_UpperBack0 = this.transform.Find("upperBG0");
		m_UpperBack1 = this.transform.Find("upperBG1");
		m_LowerBack0 = this.transform.Find("lowerBG0");
		m_LowerBack1 = this.transform.Find("lowerBG1");
		m_EagleParent = this.transform.Find("MovingEagles");
		m_EaglePrefab = Resources.Load("Prefabs/FlyingEagle", typeof(Transform)) as Transform;
		m_EagleShadowPref = Resources.Load("Prefabs/EagleShadow", typeof(Transform)) as Transform;
		m_FeaParent = this.transform.Find("FeatherParent");
		m_FeaPrefab = Resources.Load("Prefabs/Feather", typeof(Transform)) as Transform;
		m_FallenEagle = this.transform.Find("FallenEagle");
		m_FallenShadow = this.transform.Find("FallenShadow");
		// Must come after the four panel Find calls above, since it reads those transforms.
		PlaceBackPanels();

		// NameToLayer returns a layer index, or -1 if the layer is not defined, and that index is
		// what these two fields hold.
		m_HeroMask = LayerMask.NameToLayer("Hero");
		m_UISpecialMask = LayerMask.NameToLayer("UISpecial");
		m_iHero0Serial = m_iHero0ConstSerial;
		m_iHero1Serial = m_iHero1ConstSerial;
		// Rule 0 must be present in m_RuleDic, or this lookup throws.
		m_ClothBigRan = GlobalData.Instance.m_RuleDic[0].pointA;
		m_ClothOddRan = GlobalData.Instance.m_RuleDic[0].pointB;
		m_ClothSmallRan = GlobalData.Instance.m_RuleDic[0].pointC;
		m_WhiteImg = this.transform.Find("WhiteImg").GetComponent<Image>();
		m_WhiteMat = m_WhiteImg.material;
		m_ScaleCloTran = this.transform.Find("ScaleImg");
		m_ScaleImg = m_ScaleCloTran.GetComponent<Image>();
		m_Huicheng0Tran = this.transform.Find("Huicheng0");
		m_Huicheng1Tran = this.transform.Find("Huicheng1");
		m_IdleEagleParTran = this.transform.Find("IdleEagles");
		InitValues();
	}

	/// <summary>
	/// Places each panel's centre half its width beyond x = -715 on the left or x = 725 on the
	/// right, so a panel 400 wide lands at -915 or 925. Lower panels sit at y = m_LowerPosY (300);
	/// upper ones sit one upper-panel height above that, for example 300 + 200 = 500. Awake and
	/// Restart both call it.
	/// </summary>
	void PlaceBackPanels()
	{
		m_UpperBack0.localPosition = new Vector3(-715.0f - m_UpperBack0.GetComponent<RectTransform>().sizeDelta.x / 2.0f, m_LowerPosY + m_UpperBack0.GetComponent<RectTransform>().sizeDelta.y, 0.0f);
		m_UpperBack1.localPosition = new Vector3(725.0f + m_UpperBack1.GetComponent<RectTransform>().sizeDelta.x / 2.0f, m_LowerPosY + m_UpperBack0.GetComponent<RectTransform>().sizeDelta.y, 0.0f);

		m_LowerBack0.localPosition = new Vector3(-715.0f - m_LowerBack0.GetComponent<RectTransform>().sizeDelta.x / 2.0f, m_LowerPosY, 0.0f);
		// Lower panel 1 takes its x offset from the width of upper panel 1.
		m_LowerBack1.localPosition = new Vector3(725.0f + m_UpperBack1.GetComponent<RectTransform>().sizeDelta.x / 2.0f, m_LowerPosY, 0.0f);
	}

	/// <summary>
	/// Runs after every Awake, so the sibling UI and Confirm objects and this object's Awake state
	/// are ready. The order at the end matters: GridInit fills m_GridMap before HeroInit reads the
	/// hero tiles from it.
	/// </summary>
	void Start()
	{
		m_UICtrl = transform.parent.Find("UI").GetComponent<UICtrl>();
		m_Confirm = transform.parent.Find("Confirm").GetComponent<Confirm>();
		m_HeroParentTran = transform.Find("HeroParent");
		m_Hero0Tran = m_HeroParentTran.Find("0");
		m_Hero1Tran = m_HeroParentTran.Find("1");
		m_Hero0Img = m_Hero0Tran.GetComponent<Image>();
		m_Hero1Img = m_Hero1Tran.GetComponent<Image>();
		m_Hero0Col = m_Hero0Tran.GetComponent<Collider>();
		m_Hero1Col = m_Hero1Tran.GetComponent<Collider>();
		for(int i = 0; i < m_Hero0Suit.Length; ++i)
		{
			// Children 0 to 4 of each hero must carry Image components, one per slot.
			m_Hero0Suit[i] = m_Hero0Tran.GetChild(i).GetComponent<Image>();
			m_Hero1Suit[i] = m_Hero1Tran.GetChild(i).GetComponent<Image>();
		}
		m_Shadow0Tran = m_HeroParentTran.Find("Shadow0");
		m_Shadow1Tran = m_HeroParentTran.Find("Shadow1");
		m_Hero0Shadow = m_Shadow0Tran.GetComponent<Image>().material;
		m_Hero1Shadow = m_Shadow1Tran.GetComponent<Image>().material;
		m_RotPoint0 = m_HeroParentTran.Find("RotPoint0");
		m_RotPoint1 = m_HeroParentTran.Find("RotPoint1");
		// At rest the idle eagles draw above the heroes.
		m_iUpperIndex = m_IdleEagleParTran.GetSiblingIndex();
		m_iLowerIndex = m_HeroParentTran.GetSiblingIndex();
		// Body sprites are keyed by (int)HeroEnum, one for each of the nine poses.
		for(int i = 0; i < HeroAnimDelta.Length; ++i)
		{
			// The path ends in the enum member's name, so every HeroEnum value from 0 to 8 needs a
			// sprite file of that name.
			m_Hero0SprMap[i] = Resources.Load("Textures/Hero/0/" + (HeroEnum)i, typeof(Sprite)) as Sprite;
			m_Hero1SprMap[i] = Resources.Load("Textures/Hero/1/" + (HeroEnum)i, typeof(Sprite)) as Sprite;
		}
		m_ExCD = GlobalData.Instance.m_SettingInfo.HeroExcCD;
		// Captured once, after Awake has run, as the view's home position.
		m_RootOriginPos = transform.localPosition;
		// The eagle art is loaded before GridInit, which can place nests.
		LoadEagle();
		GridInit();
		HeroInit();
	}

	/// <summary>
	/// Starts a new run from the first-run state. m_DealBug is left as UICtrl sets it.
	/// </summary>
	public void Restart()
	{
		m_bRestart = false;
		m_HeroMoving = false;
		m_CameMovSuc = true;
		m_fMovingSpeedX = 0.0f;
		m_fMovingSpeedY = 0.0f;
		m_HorizontalLength = 0.0f;
		m_VerticalLength = 0.0f;
		m_fYRisingT = 0.0f;
		m_fHorizontalMove = 0.0f;
		m_iNotMovingLines = 2;
		m_bGetting = false;
		m_GetCloTime = 0.0f;
		m_WhiteCloTime = 0.0f;
		m_WhiteImg.gameObject.SetActive(false);
		m_ScaleCloTran.gameObject.SetActive(false);
		m_StartToExc = false;
		m_Hero0Ctrled = true;
		m_Left = true;
		m_LayoutType = LayoutType.whole;
		m_iHero0Serial = m_iHero0ConstSerial;
		m_iHero1Serial = m_iHero1ConstSerial;
		m_CurrentScore = 0;
		Hero0DropClothes = 0;
		Hero1DropClothes = 0;
		m_AlreadyPlay = false;
		// Reset to 2, not to the settings value held in m_ExCD.
		m_ExchangeCD = 2;
		// Eagles and feathers go back to their pools and the ride ends.
		for(int i = m_FlyEagleList.Count - 1; i >= 0; --i)
		{
			RecycleEagle(m_FlyEagleList[i], i);
		}
		// Feathers are pooled in place, and all seven parallel feather lists are cleared together
		// so their indices stay aligned.
		for(int i = 0; i < m_FeaTranList.Count; ++i)
		{
			m_FeaTranList[i].gameObject.SetActive(false);
			m_FeaRecList.Add(m_FeaTranList[i]);
		}
		m_FeaTranList.Clear();
		m_FeaOriginX.Clear();
		m_FeaTargetList.Clear();
		m_FeaReverse.Clear();
		m_FeaOrderList.Clear();
		m_FeaAnimList.Clear();
		m_FeaAlphaList.Clear();
		m_CatchEagle = false;
		m_CanLand = false;
		m_HeroFlyTime = 0.0f;
		m_EagleMoveY = 0.0f;
		m_EagleLastMoveY = 0.0f;
		m_UpGrid = 0;
		m_RefreshGrid = 0;
		m_LastWaitTime = 0;
		UnParentRot();
		m_FallenEagle.gameObject.SetActive(false);
		m_FallenShadow.gameObject.SetActive(false);
		// Items and nests are pooled, then the tiles, before the board is built again.
		foreach(int iSerial in m_ItemsMap.Keys.ToList())
		{
			RecycleItems(iSerial);
		}
		m_EagleNestDic.Clear();
		m_NestOrderList.Clear();
		// Board tiles go into the recycle list before the map is cleared, so GridInit can reuse
		// them.
		m_RecGridList.AddRange(m_GridMap.Values);
		m_GridMap.Clear();
		m_GridTypeMap.Clear();
		m_GridClothesMap.Clear();
		m_EagLineList.Clear();
		m_EagPowList.Clear();
		m_EagPosList.Clear();
		m_PackLineList.Clear();
		m_PackPowList.Clear();
		m_PackPosList.Clear();
		// m_EagIndexTwo restarts at 11, while the other three indices restart at 0.
		m_EagIndexTwo = 11;
		m_EagIndexFour = 0;
		m_PackIndexTwo = 0;
		m_PackIndexFour = 0;
		m_isArrive = false;
		m_isChangeRan = false;
		m_isAlreadySix = false;
		// The rule 0 values are reloaded, as in Awake.
		m_ClothBigRan = GlobalData.Instance.m_RuleDic[0].pointA;
		m_ClothOddRan = GlobalData.Instance.m_RuleDic[0].pointB;
		m_ClothSmallRan = GlobalData.Instance.m_RuleDic[0].pointC;
		m_iCurLine = m_iLines;
		// The view and the four background panels go back where Start and Awake left them.
		transform.localPosition = m_RootOriginPos;
		PlaceBackPanels();
		// Restores the sibling order saved in Start.
		m_IdleEagleParTran.SetSiblingIndex(m_iUpperIndex);
		m_HeroParentTran.SetSiblingIndex(m_iLowerIndex);
		m_MileStone.gameObject.SetActive(false);
		m_ShowMile = false;
		m_MileSpeedStart = 400.0f;
		m_MileSpeedEnd = 700.0f;
		m_Huicheng0Tran.gameObject.SetActive(false);
		m_Huicheng1Tran.gameObject.SetActive(false);
		// The chest hair objects may not exist yet, hence the null checks.
		if(m_ChestHair0Tran != null)
		{
			m_ChestHair0Tran.gameObject.SetActive(false);
		}
		if(m_ChestHair1Tran != null)
		{
			m_ChestHair1Tran.gameObject.SetActive(false);
		}
		m_bHero0ChestHair = true;
		m_bHero1ChestHair = true;
		m_LastTemp = 0;
		m_LastWordsID = 0;
		m_DanmuID = 0;
		m_fDanmuTime = 0.0f;
		// BezierCtrl and StraightCtrl live on this GameObject; StraightCtrl must be present, or
		// GetComponent returns null here.
		m_BezierCtrl.ClearAll();
		GetComponent<StraightCtrl>().ClearAll();
		m_UICtrl.RecyclePackClothes();
		// A move cut short leaves its spin and scale on the heroes and their shadows.
		m_Hero0Tran.localRotation = Quaternion.identity;
		m_Hero1Tran.localRotation = Quaternion.identity;
		m_Shadow0Tran.localRotation = Quaternion.identity;
		m_Shadow1Tran.localRotation = Quaternion.identity;
		m_Hero0Tran.localScale = Vector3.one;
		m_Hero1Tran.localScale = Vector3.one;
		m_Shadow0Tran.localScale = Vector3.one;
		m_Shadow1Tran.localScale = Vector3.one;
		// Clouds are pooled first, then GridInit rebuilds the board, then HeroInit places the
		// heroes on the start serials reset above.
		CloudRestart();
		GridInit();
		HeroInit();
	}

	/// <summary>
	/// Dresses both heroes in their start clothes and stands them, with their shadows, on their
	/// tiles. Start and Restart share it.
	/// </summary>
	void HeroInit()
	{
		// GlobalData fills the ten slot lists by ref. They must be filled before the suit calls
		// and before HERO0NUM and HERO1NUM are counted.
		GlobalData.Instance.LoadHero0Clothes(ref m_Hero0_0List, ref m_Hero0_1List, ref m_Hero0_2List, ref m_Hero0_3List, ref m_Hero0_4List);
		GlobalData.Instance.LoadHero1Clothes(ref m_Hero1_0List, ref m_Hero1_1List, ref m_Hero1_2List, ref m_Hero1_3List, ref m_Hero1_4List);
		ChangeHero0Suit(SuitSerial.Shangyi);
		ChangeHero0Suit(SuitSerial.Kuzi);
		ChangeHero0Suit(SuitSerial.Toushi);
		ChangeHero0Suit(SuitSerial.Neiyi);
		ChangeHero0Suit(SuitSerial.Neiku);
		ChangeHero1Suit(SuitSerial.Shangyi);
		ChangeHero1Suit(SuitSerial.Kuzi);
		ChangeHero1Suit(SuitSerial.Toushi);
		ChangeHero1Suit(SuitSerial.Neiyi);
		ChangeHero1Suit(SuitSerial.Neiku);
		AnimHero0Suit(HeroEnum.Nor);
		AnimHero1Suit(HeroEnum.Nor);
		m_UICtrl.RefreshHero0Num(HERO0NUM);
		m_UICtrl.RefreshHero1Num(HERO1NUM);
		m_Hero0Col.enabled = true;
		m_Hero1Col.enabled = true;
		// m_GridMap must already hold both hero serials, or the indexer throws
		// KeyNotFoundException.
		m_Hero0Tran.localPosition = m_GridMap[m_iHero0Serial].localPosition;
		m_Hero1Tran.localPosition = m_GridMap[m_iHero1Serial].localPosition;
		// Each shadow goes at its hero's position plus m_ShaOriVec, so a hero at (100, 200) casts
		// a shadow at (101, 192).
		m_Shadow0Tran.localPosition = m_Hero0Tran.localPosition + m_ShaOriVec;
		m_Shadow1Tran.localPosition = m_Hero1Tran.localPosition + m_ShaOriVec;
	}

	/// <summary>
	/// Finds the cloud parent and loads cloud sprites 0 to 5; Awake calls it before any cloud is
	/// made.
	/// </summary>
	void LoadCloud()
	{
		m_CloudPar = this.transform.Find("CloudPar");
		for(int i = 0; i < m_CloudSpr.Length; ++i)
		{
			m_CloudSpr[i] = Resources.Load("Textures/Cloud/" + i.ToString(), typeof(Sprite)) as Sprite;
		}
	}

	/// <summary>
	/// Called with a row serial. It counts m_iCloudGridRan down and, once the count goes below 0,
	/// shows one cloud on that row and draws a new countdown. With the count at 4, calls 1 to 4 do
	/// nothing and call 5 spawns a cloud.
	/// </summary>
	void CloudCreate(int iRowSerial)
	{
		// The prefab is loaded only the first time it is needed.
		if(null == m_CloudObj)
		{
			m_CloudObj = Resources.Load("Prefabs/Cloud");
		}
		--m_iCloudGridRan;
		if(m_iCloudGridRan < 0)
		{
			Transform itemTempTran = null;
			// Reuses the last pooled cloud. Only an empty pool instantiates a new one, parented
			// under CloudPar at unit scale.
			if(m_CloudRecList.Count > 0)
			{
				itemTempTran = m_CloudRecList[m_CloudRecList.Count - 1];
				m_CloudRecList.RemoveAt(m_CloudRecList.Count - 1);
			}
			else
			{
				GameObject itemTempObj = Instantiate(m_CloudObj) as GameObject;
				itemTempTran = itemTempObj.transform;
				itemTempTran.SetParent(m_CloudPar);
				itemTempTran.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}
			int iRandom = GlobalData.Instance.GetRanInt(0, m_CloudSpr.Length);
			itemTempTran.GetComponent<Image>().sprite = m_CloudSpr[iRandom];
			// The size is twice the sprite's pixel rect, so a 150 by 60 sprite shows at 300 by
			// 120.
			itemTempTran.GetComponent<RectTransform>().sizeDelta = new Vector2(m_CloudSpr[iRandom].rect.width * 2.0f, m_CloudSpr[iRandom].rect.height * 2.0f);
			// x is random between -1000 and about 1000; y is the row tile's y, jittered by about
			// 10 either way. The row serial must be in m_GridMap.
			itemTempTran.localPosition = new Vector3(GlobalData.Instance.GetRanInt(m_CloudLimit, m_iMaxCloudInt * 100), m_GridMap[iRowSerial].localPosition.y + GlobalData.Instance.GetRanInt(-10, 10), 0.0f);
			itemTempTran.gameObject.SetActive(true);
			m_CloudShowingMap[itemTempTran] = GlobalData.Instance.GetRanInt(m_iCloudMinSpeed, m_iCloudMaxSpeed);
			// Keyed by row, so the cloud can be recycled together with its row.
			m_CloudShowingIDMap[iRowSerial] = itemTempTran;
			m_iCloudGridRan = GlobalData.Instance.GetRanInt(m_iMinCloudInt, m_iMaxCloudInt);
		}
	}

	/// <summary>
	/// Moves each showing cloud toward +x at its own speed scaled by Time.deltaTime. A cloud at
	/// speed 15 moves 0.3 over a 0.02 s frame. A cloud past x = 1000 is put back at x = -1000 on
	/// the same y and does not advance that call.
	/// </summary>
	void CloudMove()
	{
		for(int i = 0; i < m_CloudShowingMap.Count; ++i)
		{
			// Takes the entry at position i in enumeration order; the loop adds and removes
			// nothing, so that order holds.
			m_TempTran = m_CloudShowingMap.ElementAt(i).Key;
			m_fSpeedTemp = m_CloudShowingMap.ElementAt(i).Value;
			if(m_TempTran.localPosition.x > m_fLeftLimit)
			{
				m_TempTran.localPosition = new Vector3(m_fRightLimit, m_TempTran.localPosition.y, 0.0f);
			}
			else
			{
				m_TempTran.localPosition = m_TempTran.localPosition + new Vector3(m_fSpeedTemp * Time.deltaTime, 0.0f, 0.0f);
			}
		}
	}

	/// <summary>
	/// Hides the cloud spawned for this row serial and returns it to the pool. A row with no cloud
	/// is ignored.
	/// </summary>
	void CloudRecycle(int iSerial)
	{
		if(m_CloudShowingIDMap.ContainsKey(iSerial))
		{
			m_TempTran = m_CloudShowingIDMap[iSerial];
			m_CloudShowingIDMap.Remove(iSerial);
			m_CloudShowingMap.Remove(m_TempTran);
			m_TempTran.gameObject.SetActive(false);
			m_CloudRecList.Add(m_TempTran);
		}
	}

	/// <summary>
	/// Pools every showing cloud, clears both maps and draws a fresh countdown between
	/// m_iMinCloudInt and m_iMaxCloudInt.
	/// </summary>
	void CloudRestart()
	{
		for(int i = 0; i < m_CloudShowingMap.Count; ++i)
		{
			m_TempTran = m_CloudShowingMap.ElementAt(i).Key;
			m_TempTran.gameObject.SetActive(false);
			m_CloudRecList.Add(m_TempTran);
		}
		m_CloudShowingIDMap.Clear();
		m_CloudShowingMap.Clear();
		m_iCloudGridRan = GlobalData.Instance.GetRanInt(m_iMinCloudInt, m_iMaxCloudInt);
	}

	/// <summary>
	/// Moves a shown milestone toward -x on each call. While it is right of hero 1, it moves at the
	/// current speed. Left of hero 1, the speed first rises by 15 whenever it is below 700, so
	/// starting from 400 it reaches 700 after 20 such calls. Past x = -1000 it is hidden and both
	/// speeds are reset.
	/// </summary>
	void MileStoneMove()
	{
		if(true == m_ShowMile)
		{
			if(m_MileStone.localPosition.x < m_fRightLimit)
			{
				m_MileStone.gameObject.SetActive(false);
				m_MileSpeedStart = 400.0f;
				m_MileSpeedEnd = 700.0f;
				m_ShowMile = false;
			}
			else if(m_MileStone.localPosition.x < m_Hero1Tran.localPosition.x)
			{
				if(m_MileSpeedStart < m_MileSpeedEnd)
				{
					m_MileSpeedStart += 15.0f;
				}
				m_MileStone.localPosition -= new Vector3(m_MileSpeedStart * Time.deltaTime, 0.0f, 0.0f);
			}
			else
			{
				m_MileStone.localPosition -= new Vector3(m_MileSpeedStart * Time.deltaTime, 0.0f, 0.0f);
			}
		}
	}

	/// <summary>
	/// Shows the milestone only when the score is a multiple of 25, including 0; a score of 50
	/// shows "50m". While m_CatchEagle is set, it starts 1000 to the right of hero 1, otherwise
	/// 600. Its y is that of tile m_PosSerial - 900, which must be in m_GridMap.
	/// </summary>
	void ShowMileStone(int score)
	{
		if(score % 25 == 0)
		{
			// The Text child is looked up again on every call that shows the milestone.
			m_MileText = m_MileStone.transform.Find("Text").GetComponent<Text>();
			m_MileText.text = score.ToString() + "m";
			if(true == m_CatchEagle)
			{
				m_MileStone.localPosition = new Vector3(m_Hero1Tran.localPosition.x + m_fLeftLimit, m_GridMap[m_PosSerial - 900].localPosition.y, 0.0f);
			}
			else
			{
				m_MileStone.localPosition = new Vector3(m_Hero1Tran.localPosition.x + m_MaxRightX, m_GridMap[m_PosSerial - 900].localPosition.y, 0.0f);
			}
			m_MileStone.gameObject.SetActive(true);
			m_ShowMile = true;
		}
	}

	/// <summary>
	/// Without a saved BestScore key nothing changes: m_HighScore stays 0 and GlobalData's best
	/// score is left as it is.
	/// </summary>
	void GetBestScore()
	{
		if(PlayerPrefs.HasKey("BestScore"))
		{
			m_HighScore = PlayerPrefs.GetInt("BestScore");
			GlobalData.Instance.m_iBestScore = m_HighScore;
		}
	}

	/// <summary>
	/// Only a strictly higher score is stored. With a best of 120, a score of 150 is written to
	/// PlayerPrefs and GlobalData, while 120 or less changes nothing.
	/// </summary>
	void SetBestScore(int score)
	{
		if(score > m_HighScore)
		{
			m_HighScore = score;
			PlayerPrefs.SetInt("BestScore", m_HighScore);
			GlobalData.Instance.m_iBestScore = m_HighScore;
		}
	}
}
