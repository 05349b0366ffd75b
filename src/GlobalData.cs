/*
 * Lazily created singleton that loads game configuration tables, saved player values, sprites and
 * translations, and answers queries about them. Most tables go through GetInfoFromSetting, which
 * prefers a copy under Application.persistentDataPath, falls back to Resources/Settings, and
 * splits each line into "&&" columns. LoadAllSuit must run before LoadAllSanjian, because the
 * collectible total adds the counts from both. Both must run before GetRanClothesSerial or
 * GetPackClothe draw from their lists. DetectionSave, SaveLoud and SaveMusic write small text
 * files that DetectionLoad, LoadLoud and LoadMusic read back first on the next run, so a saved
 * value overrides the bundled default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class GlobalData
{
    /// <summary>
    /// When true, LoadHero0Clothes and LoadHero1Clothes pass it as Init, so they skip any saved
    /// copy and read the bundled Resources table.
    /// </summary>
    public bool m_bStart = false; //第一次加载游戏，需要将配置文件复制到本地；
    /// <summary>
    /// Set by LoadLanguageFile; Guide reads it in Awake to choose which set of lead panels to show.
    /// </summary>
    public int g_Language = 0; //语言类型，0 - 英语， 1- 中文

    public int m_iBestScore = 0; //最高分数

    /// <summary>
    /// Count of ids other than -1 across all SuitAll rows, computed by LoadAllSuit; it sets the
    /// share of group draws in GetRanClothesSerial.
    /// </summary>
    private int m_SuitAllNum = 0; //总共的矿物数量
    /// <summary>
    /// Suit count plus the number of Sanjian rows, computed by LoadAllSanjian; it is the exclusive
    /// upper bound of the first draw in GetRanClothesSerial.
    /// </summary>
    private int m_iClotheAllNum = 0; //总共的收集物总数量

    //是便于引导，如果玩家清理数据重启游戏，则为0，继续引导
    public int m_FirstLogin = 0; //第一次登陆为0，游戏过之后为1

    /// <summary>
    /// Keyed by sprite number under Resources/Clothes and filled in blocks of m_iClothesAnimNum
    /// consecutive numbers; a failed load is cached as null.
    /// </summary>
    Dictionary<int, Sprite> m_ClothesAnimMap = new Dictionary<int, Sprite>(); //卡牌字典，item01,道具小图片
   /// <summary>
   /// Block size used by LoadSuitAtStart and GetHeroSuitByID: id 11 covers sprites 11 through 19.
   /// </summary>
   public readonly int m_iClothesAnimNum = 9; //每个卡牌的图片数量

    /// <summary>
    /// Keyed by id and holding the Resources/Textures/ClothesID sprite; filled by both
    /// LoadSuitAtStart and GetClotheShowByID.
    /// </summary>
    Dictionary<int, Sprite> m_CaijianPicMap = new Dictionary<int, Sprite>(); //小图标字典 

    public SettingsInfo m_SettingInfo = new SettingsInfo(); //图片变形的信息

    private Dictionary<string, string> m_LanMap = new Dictionary<string, string>(); //多语言的字典

    System.Random m_random = new System.Random(); //随机数

    public Dictionary<int, LogInfo> m_LogMap = new Dictionary<int, LogInfo>(); //文字库的字典

    List<string> m_SensitiveWordList = new List<string>(); //屏蔽词的列表 

    /// <summary>
    /// One inner list per SuitAll row, holding that row's ids other than -1, so each inner list has
    /// zero to five entries; the outer index is the group number minus one used when encoding
    /// serials.
    /// </summary>
    List<List<int>> m_SuitListAll = new List<List<int>>(); //所有的列表，数值保存到整百里
    /// <summary>
    /// Column 1 of each Sanjian row, in file order; the list position becomes part of the serial
    /// built in GetRanClothesSerial.
    /// </summary>
    List<int> m_SanjianList = new List<int>(); //需要收集的列表，获得整百内容

    public int m_Music = 1; //背景音乐，0为无音乐，1为有音乐
    public int m_Loud = 1; //背景音效，0为无音效，1为有音效

    /// <summary>
    /// Keyed by row index of the Rules table, starting at 0.
    /// </summary>
    public Dictionary<int, RulesType> m_RuleDic = new Dictionary<int, RulesType>();

    public GlobalData() { }

    private static GlobalData m_Instance = null;
    /// <summary>
    /// The first access creates the shared instance; later accesses return that same object.
    /// </summary>
    public static GlobalData Instance
    {
        get
        {
            if (m_Instance == null)
                m_Instance = new GlobalData();
            return m_Instance;
        }
    }

    /// <summary>
    /// 判断游戏是否第一次登录，判断引导；
    /// </summary>
    public void DetectionLoad()
    {
        // If there is neither a saved Login.txt nor a bundled Login table, m_FirstLogin keeps its
        // value of 0 and the guide plays.
        string[][] strArray = GetInfoFromSetting("Login", false);
        if (strArray == null)
            return;
        m_FirstLogin = int.Parse(strArray[0][0]);
    }

    /// <summary>
    /// 退出游戏后，游戏已经登录，不再需要引导；
    /// </summary>
    public void DetectionSave()
    {
        // Writing "1" to the persistent Login.txt makes the next DetectionLoad find that file
        // first and set m_FirstLogin to 1.
        string Content = "1";

        File.WriteAllText(Application.persistentDataPath + "/Login.txt", Content, System.Text.Encoding.UTF8);
    }

    //读取所有开局得到的矿物列表
    public void LoadAllSuit()
    {
        // Each row needs at least five integer columns, and -1 marks an empty slot. For example,
        // the row 11&&21&&-1&&-1&&-1 adds the list [11, 21], raises m_SuitAllNum by 2 and preloads
        // sprites for 11 and 21.
        string[][] strArray = GetInfoFromSetting("SuitAll", false);
        if (strArray == null)
            return;

        // Reset only after data is found, so a missing table leaves the previous lists and count
        // in place, while a reload rebuilds them instead of appending.
        m_SuitListAll.Clear();
        m_SuitAllNum = 0;
        int iSerial = 0;
        for (int i = 0; i < strArray.Length; i++)
        {
            List<int> SuitList = new List<int>();
            iSerial = int.Parse(strArray[i][0]);
            if (iSerial != -1)
            {
                m_SuitAllNum++;
                SuitList.Add(iSerial);
                // Preloads the sprite block and icon for the id, so later lookups for this id hit
                // the caches.
                LoadSuitAtStart(iSerial);
            }
            iSerial = int.Parse(strArray[i][1]);
            if (iSerial != -1)
            {
                m_SuitAllNum++;
                SuitList.Add(iSerial); 
                LoadSuitAtStart(iSerial);
            }
            iSerial = int.Parse(strArray[i][2]);
            if (iSerial != -1)
            {
                m_SuitAllNum++;
                SuitList.Add(iSerial);
                LoadSuitAtStart(iSerial);
            }
            iSerial = int.Parse(strArray[i][3]);
            if (iSerial != -1)
            {
                m_SuitAllNum++;
                SuitList.Add(iSerial);
                LoadSuitAtStart(iSerial);
            }
            iSerial = int.Parse(strArray[i][4]);
            if (iSerial != -1)
            {
                m_SuitAllNum++;
                SuitList.Add(iSerial);
                LoadSuitAtStart(iSerial);
            }
            m_SuitListAll.Add(SuitList);
        }
    }

    //读取收集列表
    public void LoadAllSanjian()
    {
        // m_iClotheAllNum adds m_SuitAllNum, so LoadAllSuit must already have run. Every row must
        // have a column 1 holding an integer.
        string[][] strArray = GetInfoFromSetting("Sanjian", false);
        if (strArray == null)
            return;

        m_SanjianList.Clear();
        m_iClotheAllNum = 0;
        //可以收集的列表，第一列为列表中的位置
        for (int i = 0; i < strArray.Length; i++)
        {
            // Column 1 holds the id; column 0 is not read here.
            LoadSuitAtStart(int.Parse(strArray[i][1]));
            m_SanjianList.Add(int.Parse(strArray[i][1]));
        }
        //总个数等于维度相加
        m_iClotheAllNum = m_SanjianList.Count + m_SuitAllNum;
    }

    //加载卡片，每个卡片包括9张图
    private void LoadSuitAtStart(int iSuitID)
    {
        //加载需要的动画
        for (int i = iSuitID; i < m_iClothesAnimNum + iSuitID; i++)
        {
            // Loads the block of m_iClothesAnimNum sprites starting at the id: id 11 loads
            // Clothes/11 through Clothes/19. Resources.Load returns null for a missing asset, and
            // that null is stored too.
            Sprite _SuitSprite = Resources.Load("Clothes/" + i, typeof(Sprite)) as Sprite;
            m_ClothesAnimMap[i] = _SuitSprite;
        }
        //加载描述文件
        Sprite _ClotheSprite = Resources.Load("Textures/ClothesID/" + iSuitID, typeof(Sprite)) as Sprite;
        // The icon is keyed by the id itself, not by a sprite number inside the block.
        m_CaijianPicMap[iSuitID] = _ClotheSprite;
    }

    /// <summary>
    /// 获得卡牌的图
    /// </summary>
    /// <param name="iSerial"></param>
    /// <returns></returns>
    public Sprite GetHeroSuitByID(int iSerial)
    {
        // A cached entry, even a cached null, is returned without loading.
        if (m_ClothesAnimMap.ContainsKey(iSerial))
            return m_ClothesAnimMap[iSerial];
        // On a miss, the block holding the serial is loaded: 57 / 10 * 10 + 1 = 51, so sprites 51
        // to 59 are loaded. A serial ending in 0 lies outside its block, so its key is never added
        // and the final lookup throws KeyNotFoundException.
        int idNum = iSerial / 10 * 10 + 1;

        for (int i = idNum; i < m_iClothesAnimNum + idNum; i++)
        {
            Sprite _SuitSprite = Resources.Load("Clothes/" + i, typeof(Sprite)) as Sprite;
            m_ClothesAnimMap[i] = _SuitSprite;
        }
        return m_ClothesAnimMap[iSerial];
    }

    /// <summary>
    /// 获得收集物图
    /// </summary>
    /// <param name="iSerial"></param>
    /// <returns></returns>
   public Sprite GetClotheShowByID(int iSerial)
    {
        // Loads each icon once; later calls return the cached sprite, or the cached null if the
        // asset was missing.
        if (m_CaijianPicMap.ContainsKey(iSerial))
        {
            return m_CaijianPicMap[iSerial];
        }

        Sprite _SuitSprite = Resources.Load("Textures/ClothesID/" + iSerial, typeof(Sprite)) as Sprite;
        m_CaijianPicMap[iSerial] = _SuitSprite;
        return _SuitSprite;
    }

    /// <summary>
    /// 随机数的生成
    /// </summary>
    /// <param name="iFirSerial"></param>
    /// <param name="iSecSerial"></param>
    /// <returns></returns>
    public int GetRanInt(int iFirSerial, int iSecSerial)
    {
        // Next returns a value from the first argument up to but not including the second. Equal
        // arguments return the first; a first argument above the second throws
        // ArgumentOutOfRangeException.
        return m_random.Next(iFirSerial, iSecSerial);
    }

    /// <summary>
    /// 敌人出现之后，获得收集物的随机序号
    /// </summary>
    public int GetRanClothesSerial()
    {
        int iSerial = 0;
        // Weighted draw: with 20 suit ids and 10 Sanjian ids the total is 30, so a result below 20
        // (two chances in three) picks a suit group, otherwise a Sanjian entry.
        int iSerialRan = GetRanInt(0, m_iClotheAllNum);
        if (iSerialRan < m_SuitAllNum)
        {
            //开局的卡片
            //组程如10571 有5组，卡片序列存在整百的位置上，类型为1
            int iFirSerial = GetRanInt(1, m_SuitListAll.Count + 1);
            // The group is drawn uniformly from 1 to Count and goes in the hundreds; the chosen id
            // times ten plus one is then added. For example, group 3 with id 4 gives 300 + 40 + 1
            // = 341. Each group has the same chance whatever its size.
            iSerial = iFirSerial * 100;
            //组件如10571 存在57的位置上，可以是任意一种卡片
            iSerial = iSerial + m_SuitListAll[iFirSerial - 1][GetRanInt(0, m_SuitListAll[iFirSerial - 1].Count)] * 10
                + 1;
            return iSerial;
        }

        //可收集的卡片部分，随机出现的卡片，随机一个后再随机卡片中的一种
        // 如， 136263， 存在整十万的位置
        int iSecSerial = GetRanInt(0, m_SanjianList.Count);
        // Sanjian serials start at 100000 and add the one-based list position times 100, then the
        // id times ten plus one: position 0 with id 3 gives 100000 + 100 + 30 + 1 = 100131. If
        // m_SanjianList is empty, GetRanInt(0, 0) returns 0 and the indexing throws
        // ArgumentOutOfRangeException.
        iSerial = 100 * 1000 + (iSecSerial + 1) * 100 + m_SanjianList[iSecSerial] * 10 + 1;

        return iSerial;
    }



    /// <summary>
    /// 随机选出一组卡片，加入列表
    /// </summary>
    /// <param name="PackList"></param>
    public void GetPackClothe(ref List<int> PackList)
    {
        // Draws 0 to 5 and remaps 3, 4 and 5 to 5, 6 and 8. Only groups 0, 1, 2, 5, 6 and 8 can be
        // chosen, each with one chance in six, so m_SuitListAll must hold at least nine groups.
        int suitRan = GetRanInt(0, 3 * 2);
        switch (suitRan)
        {
            case 3:
                suitRan = 5; break;
            case 4:
                suitRan = 6; break;
            case 5:
                suitRan = 8; break;
        }
        for (int i = 0; i < m_SuitListAll[suitRan].Count; i++)
        {
            // Uses the same encoding as the group branch of GetRanClothesSerial with a one-based
            // group: suitRan 5 with id 2 gives 600 + 20 + 1 = 621. Every id of the group is
            // appended, and PackList is not cleared first.
            PackList.Add((suitRan + 1) * 100 + m_SuitListAll[suitRan][i] * 10 + 1);
        }
    }

    /// <summary>
    /// 读取推卡牌的位置的随机数
    /// </summary>
    /// <param name="List0"></param>
    /// <param name="List1"></param>
    /// <param name="List2"></param>
    /// <param name="List3"></param>
    /// <param name="List4"></param>
    public void LoadHero0Clothes(ref List<int> List0, ref List<int> List1, ref List<int> List2, ref List<int> List3, ref List<int> List4)
    {
        // The five lists are cleared only after data is found, so a missing table leaves the
        // caller's lists untouched.
        string[][] strArray = GetInfoFromSetting("Hero0Clothes", m_bStart);
        if (strArray == null)
            return;

        List0.Clear();
        List1.Clear();
        List2.Clear();
        List3.Clear();
        List4.Clear();

        for (int i = 0; i < strArray.Length; i++)
        {
            // Each row adds its five "_"-separated cells to the matching lists in row order, so
            // List0 holds column 0 of every row one after another. Every row needs at least five
            // columns.
            StringToList(strArray[i][0], ref List0);
            StringToList(strArray[i][1], ref List1);
            StringToList(strArray[i][2], ref List2);
            StringToList(strArray[i][3], ref List3);
            StringToList(strArray[i][4], ref List4);
        }
    }

    /// <summary>
    /// 读取拉卡牌的位置的随机数
    /// </summary>
    /// <param name="List0"></param>
    /// <param name="List1"></param>
    /// <param name="List2"></param>
    /// <param name="List3"></param>
    /// <param name="List4"></param>
    public void LoadHero1Clothes(ref List<int> List0, ref List<int> List1, ref List<int> List2, ref List<int> List3, ref List<int> List4)
    {
        // Same layout and rules as LoadHero0Clothes, read from the Hero1Clothes table.
        string[][] strArray = GetInfoFromSetting("Hero1Clothes", m_bStart);
        if (strArray == null)
            return;

        List0.Clear();
        List1.Clear();
        List2.Clear();
        List3.Clear();
        List4.Clear();

        for (int i = 0; i < strArray.Length; i++)
        {
            StringToList(strArray[i][0], ref List0);
            StringToList(strArray[i][1], ref List1);
            StringToList(strArray[i][2], ref List2);
            StringToList(strArray[i][3], ref List3);
            StringToList(strArray[i][4], ref List4);
        }
    }

    /// <summary>
    /// 读取推卡牌的位置的图形变化
    /// </summary>
    public void LoadSettings()
    {
        string[][] strArray = GetInfoFromSetting("Settings", false);
        if (strArray == null)
            return;

        // Only the first row is read, and it must hold at least 37 cells in SettingsInfo's field
        // order. int.Parse and float.Parse follow the current culture's number format and throw
        // FormatException on a badly formed cell.
        m_SettingInfo.HeroStraightTime = float.Parse(strArray[0][0]);
        m_SettingInfo.HeroSlashTime = float.Parse(strArray[0][1]);
        m_SettingInfo.HeroExchangeTime = float.Parse(strArray[0][2]);
        m_SettingInfo.HeroExcCD = int.Parse(strArray[0][3]);
        m_SettingInfo.SnakefTotalTime = int.Parse(strArray[0][4]);
        m_SettingInfo.SnakefStayTime = int.Parse(strArray[0][5]);
        m_SettingInfo.NestAnimOffset = float.Parse(strArray[0][6]);
        m_SettingInfo.EagleFlyMin = int.Parse(strArray[0][7]);
        m_SettingInfo.EagleFlyMax = int.Parse(strArray[0][8]);

        m_SettingInfo.FirStateRate = float.Parse(strArray[0][9]);
        m_SettingInfo.SecStateRate = float.Parse(strArray[0][10]);
        m_SettingInfo.ThirStateRate = float.Parse(strArray[0][11]);
        m_SettingInfo.EagleAnimTime0 = float.Parse(strArray[0][12]);
        m_SettingInfo.EagleAnimTime1 = float.Parse(strArray[0][13]);
        m_SettingInfo.EagleAnimTime2 = float.Parse(strArray[0][14]);
        m_SettingInfo.MirrorFrame = int.Parse(strArray[0][15]);
        m_SettingInfo.ShiftGridNum = int.Parse(strArray[0][16]);
        m_SettingInfo.FirstSpeed = float.Parse(strArray[0][17]);
        m_SettingInfo.SecondSpeed = float.Parse(strArray[0][18]);
        m_SettingInfo.ThirdSpeed = float.Parse(strArray[0][19]);
        m_SettingInfo.EagleUpSpeed = float.Parse(strArray[0][20]);
        m_SettingInfo.EagleDownSpeed = float.Parse(strArray[0][21]);
        m_SettingInfo.FeaAnimTime = float.Parse(strArray[0][22]);
        m_SettingInfo.FeatherShift = int.Parse(strArray[0][23]);
        m_SettingInfo.FeaVerSpeed = float.Parse(strArray[0][24]);
        m_SettingInfo.FeaAlphaChange = float.Parse(strArray[0][25]);
        m_SettingInfo.FeaSpeedRatio = float.Parse(strArray[0][26]);
        m_SettingInfo.FirFeaNumMin = int.Parse(strArray[0][27]);
        m_SettingInfo.FirFeaNumMax = int.Parse(strArray[0][28]);
        m_SettingInfo.SecFeaNumMin = int.Parse(strArray[0][29]);
        m_SettingInfo.SecFeaNumMax = int.Parse(strArray[0][30]);
        m_SettingInfo.ThirFeaNumMin = int.Parse(strArray[0][31]);
        m_SettingInfo.ThirFeaNumMax = int.Parse(strArray[0][32]);
        m_SettingInfo.RanDouble = float.Parse(strArray[0][33]);
        m_SettingInfo.RanOne = float.Parse(strArray[0][34]);
        m_SettingInfo.FirstDown = float.Parse(strArray[0][35]);
        m_SettingInfo.TwoDown = float.Parse(strArray[0][36]);
    }

    /// <summary>
    /// 背景音效的设置和读取
    /// </summary>
    public void LoadLoud()
    {
        string[][] strArray = GetInfoFromSetting("Loud", false);
        if (strArray == null)
            return;
        // After SaveLoud has run, this first cell comes from the persistent Loud.txt instead of
        // the bundled default.
        m_Loud = int.Parse(strArray[0][0]);
    }

    /// <summary>
    /// 保存背景音效
    /// </summary>
    /// <param name="loud"></param>
    public void SaveLoud(int loud)
    {
        // Replaces the whole file with just the number, which GetInfoFromSetting reads back as one
        // row with one column.
        File.WriteAllText(Application.persistentDataPath + "/Loud.txt", loud.ToString(), System.Text.Encoding.UTF8);
    }


    /// <summary>
    /// 背景音乐的设置
    /// </summary>
    public void LoadMusic()
    {
        string[][] strArray = GetInfoFromSetting("Music", false);
        if (strArray == null)
            return;
        // After SaveMusic has run, this first cell comes from the persistent Music.txt instead of
        // the bundled default.
        m_Music = int.Parse(strArray[0][0]);
    }

    /// <summary>
    /// 设置背景音乐
    /// </summary>
    /// <param name="music"></param>
    public void SaveMusic(int music)
    {
        // Replaces the whole file with just the number, so LoadMusic reads it as a single cell.
        File.WriteAllText(Application.persistentDataPath + "/Music.txt", music.ToString(), System.Text.Encoding.UTF8);
    }


    /// <summary>
    /// 卡牌的控制
    /// </summary>
    public void LoadRules()
    {
        string[][] strArray = GetInfoFromSetting("Rules", false);
        if (strArray == null)
            return;

        // Rows are keyed by their index from 0, so Add meets no duplicate key after the Clear;
        // column 0 of each row is not read.
        m_RuleDic.Clear();
        for (int i = 0; i < strArray.Length; i++)
        {
            RulesType rule = new RulesType();
            rule.layer = int.Parse(strArray[i][1]);
            rule.pointA = float.Parse(strArray[i][2]);
            rule.pointB = float.Parse(strArray[i][3]);
            rule.pointC = float.Parse(strArray[i][4]);
            m_RuleDic.Add(i, rule);
        }
    }

    /// <summary>
    /// 文字库
    /// </summary>
    public void LoadLog()
    {
        string[][] strArray = GetInfoFromSetting("TextLib", false);
        if (strArray == null)
            return;

        // Keyed by the number in column 0. The map is not cleared, so a repeated key, or a second
        // call, overwrites the earlier entry instead of throwing.
        for (int i = 0; i < strArray.Length; i++)
        {
            LogInfo loginfo = new LogInfo();
            loginfo.content = strArray[i][1];
            m_LogMap[int.Parse(strArray[i][0])] = loginfo;
        }
    }

    /// <summary>
    /// 工具类，字符串变列表
    /// </summary>
    /// <param name="strContent"></param>
    /// <returns></returns>
    private void StringToList(string strContent, ref List<int> ListInt)
    {
        // An empty cell adds nothing, and a cell without "_" adds a single number.
        if (strContent == string.Empty)
        {
            return;
        }

        if (strContent.Contains("_") == false)
        {
            ListInt.Add(int.Parse(strContent));
            return;
        }

        // Peels one number off the front on each pass. "3_7_12" adds 3 and leaves "7_12", then
        // adds 7 and leaves "12", and the line after the loop adds 12. An empty piece, as from
        // "3__7" or a trailing "_", reaches int.Parse and throws FormatException.
        int Index = strContent.IndexOf("_");
        do
        {
            ListInt.Add(int.Parse(strContent.Substring(0, Index)));
            Index = Index + 1;
            strContent = strContent.Substring(Index, strContent.Length - Index);
            Index = strContent.IndexOf("_");
        } while (Index != -1);

        ListInt.Add(int.Parse(strContent));
    }
    /// <summary>
    /// 工具类，列表转字符串
    /// </summary>
    /// <param name="ListInt"></param>
    /// <returns></returns>
    private string ListToString(List<int> ListInt)
    {
        // Inverse of StringToList: [3, 7, 12] becomes "3_7_12", and an empty list becomes an empty
        // string.
        string strData = string.Empty;
        if (ListInt.Count == 0)
        {
        }
        else if (ListInt.Count == 1)
        {
            strData = string.Empty + ListInt[0];
        }
        else
        {
            strData = string.Empty + ListInt[0];
            for (int i = 1; i < ListInt.Count; i++)
            {
                strData = strData + "_" + ListInt[i];
            }
        }

        return strData;
    }

    /// <summary>
    /// 工具类，关键字取出字符串数组中的值
    /// </summary>
    /// <param name="strValue"></param>
    /// <returns></returns>
    private string[][] GetInfoFromSetting(string strKey, bool Init = false)
    {
        //先判断是否需要初始化
        string[] a_Info;
        // With Init false, a saved copy in persistent storage takes priority over the bundled
        // Resources/Settings asset; with Init true, only the bundled asset is read. A null return
        // means no data, and each caller then returns with its current values kept.
        if (Init == false)
        {
            //先从本地保存的文件取内容
            if (File.Exists(Application.persistentDataPath + "/" + strKey + ".txt"))
            {
                StreamReader stm = new StreamReader(Application.persistentDataPath + "/" + strKey + ".txt");
                a_Info = stm.ReadToEnd().Split('\n');
                // A saved file whose first line is empty counts as no data; it does not fall back
                // to Resources.
                if (a_Info[0] == string.Empty)
                {
                    stm.Close();
                    return null;
                }
                stm.Close();
            }
            //文件不存在则在Resources下读取
            else
            {
                TextAsset texts = Resources.Load("Settings/" + strKey, typeof(TextAsset)) as TextAsset;
                if (texts == null)
                    return null;
                a_Info = texts.text.Split('\n');
            }
        }
        //后续步骤需要初始化，则在Resources下读取
        else
        {
            TextAsset texts = Resources.Load("Settings/" + strKey, typeof(TextAsset)) as TextAsset;
            if (texts == null)
                return null;
            a_Info = texts.text.Split('\n');
        }

        //删除换行符
        for (int i = 0; i < a_Info.Length - 1; i++)
        {
            // Every line except the last loses its final character, which for CRLF text is the
            // '\r' left over from splitting on '\n'. Text that ends with a newline yields a final
            // empty row.
            a_Info[i] = a_Info[i].Substring(0, a_Info[i].Length - 1);
        }
        a_Info[a_Info.Length - 1] = a_Info[a_Info.Length - 1].Substring(0, a_Info[a_Info.Length - 1].Length);

        //将单行文本使用&&来分开
        string[][] strValue = new string[a_Info.Length][];
        for (int i = 0; i < a_Info.Length; i++)
        {
            // Cells are separated by "&&", so "5&&0.5&&7" gives three cells; a line without the
            // separator becomes one cell.
            strValue[i] = System.Text.RegularExpressions.Regex.Split(a_Info[i], "&&");
        }
        return strValue;
    }

    /// <summary>
    /// 翻译文件的加载
    /// </summary>
    public void LoadLanguageFile()
    {
        // Loads only once: later calls return while the map holds entries.
        if (m_LanMap.Count > 0)
            return;


        string strName = string.Empty;
        if (Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            g_Language = 1;
            strName = "CN";
        }
        else
        {
            strName = "EN";
        }
        g_Language = 1;
        strName = "CN";

        string[] a_TranInfo;
        TextAsset texts = Resources.Load("Settings/Translate" + strName, typeof(TextAsset)) as TextAsset;
        a_TranInfo = texts.text.Split('\n');

        // Unlike in GetInfoFromSetting, lines are neither trimmed nor skipped, so every line,
        // including a final empty one, must contain "&&", or strValue[i][1] throws
        // IndexOutOfRangeException.
        string[][] strValue = new string[a_TranInfo.Length][];
        for (int i = 0; i < a_TranInfo.Length; i++)
        {
            strValue[i] = System.Text.RegularExpressions.Regex.Split(a_TranInfo[i], "&&");
        }

        m_LanMap.Clear();
        for (int i = 0; i < a_TranInfo.Length; i++)
        {
            // A repeated key keeps the text from the later line.
            m_LanMap[strValue[i][0]] = strValue[i][1];
        }
    }

    /// <summary>
    /// 工具类，获取翻译后的内容
    /// </summary>
    /// <param name="strKey"></param>
    /// <returns></returns>
    public string GetLanContent(string strKey)
    {
        // Empty, null or unknown keys come back unchanged, so untranslated text shows its key;
        // returning early on null also keeps ContainsKey from throwing ArgumentNullException.
        if (strKey == string.Empty || strKey == null)
            return strKey;

        if (m_LanMap.ContainsKey(strKey))
        {
            return m_LanMap[strKey];
        }

        return strKey;
    }

    /// <summary>
    /// 加载屏蔽词
    /// </summary>
    public void LoadLastWords()
    {
        string[][] strArray = GetInfoFromSetting("Sensitivewords", false);
        if (strArray == null)
            return;

        m_SensitiveWordList.Clear();
        for (int i = 0; i < strArray.Length; i++)
        {
            // Column 1 holds the word; column 0 is not read.
            m_SensitiveWordList.Add(strArray[i][1]);
        }
    }

    /// <summary>
    /// 工具类，屏蔽词过滤
    /// </summary>
    /// <param name="strValue"></param>
    /// <returns></returns>
    public bool GetSensitiveContent(string strValue)
    {
        if (strValue == string.Empty || strValue == null)
            return false;

        for (int i = 0; i < m_SensitiveWordList.Count; i++)
        {
            string Content = m_SensitiveWordList[i];

            // Returns true on the first listed word found anywhere inside the input, so "abcd"
            // matches a listed "bc"; empty or null input is never flagged.
            if (strValue.IndexOf(Content) != -1)
            {
                return true;
            }
        }

        return false;
    }
}

/// <summary>
/// 文字库的
/// </summary>
public class LogInfo
{
    public string content; //内容
}

/// <summary>
/// Holds columns 1 to 4 of one Rules row, filled by LoadRules and stored in m_RuleDic under the row
/// index.
/// </summary>
public class RulesType
{
    public int layer; //卡片移动的条件，一定距离移动一格还是移动一定时间移动一格
    public float pointA; //移动条件参数0
    public float pointB; //移动条件参数1
    public float pointC; //移动条件参数2
}

/// <summary>
/// The row of the Settings table, in LoadSettings' column order.
/// </summary>
public class SettingsInfo
{
    public float HeroStraightTime;
    public float HeroSlashTime;
    public float HeroExchangeTime;
    public int HeroExcCD;
    public int SnakefTotalTime;
    public int SnakefStayTime;
    public float NestAnimOffset;
    public int EagleFlyMin;
    public int EagleFlyMax;
    public float FirStateRate;
    public float SecStateRate;
    public float ThirStateRate;
    public float EagleAnimTime0;
    public float EagleAnimTime1;
    public float EagleAnimTime2;
    public int MirrorFrame;
    public int ShiftGridNum;
    public float FirstSpeed;
    public float SecondSpeed;
    public float ThirdSpeed;
    public float EagleUpSpeed;
    public float EagleDownSpeed;
    public float FeaAnimTime;
    public int FeatherShift;
    public float FeaVerSpeed;
    public float FeaAlphaChange;
    public float FeaSpeedRatio;
    public int FirFeaNumMin;
    public int FirFeaNumMax;
    public int SecFeaNumMin;
    public int SecFeaNumMax;
    public int ThirFeaNumMin;
    public int ThirFeaNumMax;
    public float RanDouble;
    public float RanOne;
    public float FirstDown;
    public float TwoDown;
}
