/*
 * Chooses what each grid cell holds and keeps the random placement state behind that choice.
 * RanEagPosLine and RanPack periodically replace m_EagPosList and m_PackPosList with fresh cell
 * serials. GetCorrespondType sets the three cloth thresholds for the current line. GetCurTypeByRan
 * then reads all of this to type one cell. A nest beats a pack, a pack beats clothes, and anything
 * else is Empty. The rest of the file deals out random clothes to both heroes, switches the ad
 * prompt's language, and copies each hero's first clothing entries into UICtrl.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class LayoutCtrl : MonoBehaviour
{
    /// <summary>
    /// 返回随机出来的类型
    /// </summary>
    GridType GetCurTypeByRan(int iSerial)
    {
        // The result stays Empty unless one of the checks below returns early.
        GridType curGridType = GridType.Empty;
        // One roll is made per cell and compared against the float thresholds set by
        // GetCorrespondType. A threshold of 3000 accepts rolls 0 through 2999, so a higher
        // threshold means more clothes.
        int ranNum = GlobalData.Instance.GetRanInt(0, 10000);
        int curLine = iSerial / m_iMaxRowNum;
        
        // m_isArrive is consumed here: the parity of the first serial seen after it is set picks
        // which line parity gets the dense odd-line rules until it is set again.
        if (m_isArrive)
        {
            if(iSerial % 2 == 1)
            {
                m_isChangeRan = true;
                m_isArrive = false;
            }
            else
            {
                m_isChangeRan = false;
                m_isArrive = false;
            }
        }
       
        // Nest positions are checked before pack positions, so a serial found in both lists
        // becomes EagleNest. Both lists are replaced as a whole by RanEagPosLine and RanPack, so
        // only the latest batch counts.
        for (int i = 0; i < m_EagPosList.Count; i++)
        {
            if(m_EagPosList[i] == iSerial)
            {
                curGridType = GridType.EagleNest;
                return curGridType;
            }     
        }
        for (int i = 0; i < m_PackPosList.Count; i++)
        {
            if (m_PackPosList[i] == iSerial )
            {
                curGridType = GridType.Pack;
                return curGridType;
            }
        }
        // m_isChangeRan picks which line parity uses the denser thresholds. When it is true, odd
        // lines use Big/Odd and even lines use Odd/Small. The else branch swaps the parities.
        if (m_isChangeRan)
        {
            if (curLine % 2 == 1)
            {
                if (curLine >= 4)
                {
                    if (iSerial % m_iMaxRowNum == 2 || iSerial % m_iMaxRowNum == 5 || iSerial % m_iMaxRowNum == 8 || iSerial % m_iMaxRowNum == 11)
                    {
                        if (ranNum < m_ClothBigRan)
                        {
                            curGridType = GridType.Clothes;
                            return curGridType;
                        }
                    }
                    else
                    {
                        if (ranNum < m_ClothOddRan)
                        {
                            curGridType = GridType.Clothes;
                            return curGridType;
                        }
                    }
                }
            }
            else
            {
                if (iSerial % m_iMaxRowNum == 2 || iSerial % m_iMaxRowNum == 5 || iSerial % m_iMaxRowNum == 8 || iSerial % m_iMaxRowNum == 11)
                {
                    if (ranNum < m_ClothOddRan)
                    {
                        curGridType = GridType.Clothes;
                        return curGridType;
                    }
                }
                else
                {
                    if (ranNum < m_ClothSmallRan)
                    {
                        curGridType = GridType.Clothes;
                        return curGridType;
                    }
                }
            }
        }
        else
        {
            if (curLine % 2 == 0)
            {
                if (curLine >= 4)
                {
                    if (iSerial % m_iMaxRowNum == 2 || iSerial % m_iMaxRowNum == 5 || iSerial % m_iMaxRowNum == 8 || iSerial % m_iMaxRowNum == 11)
                    {
                        if (ranNum < m_ClothBigRan)
                        {
                            curGridType = GridType.Clothes;
                            return curGridType;
                        }
                    }
                    else
                    {
                        if (ranNum < m_ClothOddRan)
                        {
                            curGridType = GridType.Clothes;
                            return curGridType;
                        }
                    }
                }
            }
            else
            {
                if (iSerial % m_iMaxRowNum == 2 || iSerial % m_iMaxRowNum == 5 || iSerial % m_iMaxRowNum == 8 || iSerial % m_iMaxRowNum == 11)
                {
                    if (ranNum < m_ClothOddRan)
                    {
                        curGridType = GridType.Clothes;
                        return curGridType;
                    }
                }
                else
                {
                    if (ranNum < m_ClothSmallRan)
                    {
                        curGridType = GridType.Clothes;
                        return curGridType;
                    }
                }
            }
        }
        return curGridType;
    }

    /// <summary>
    /// Updates m_ClothBigRan, m_ClothSmallRan and m_ClothOddRan for m_iCurLine. GetCurTypeByRan
    /// reads them on every later cell.
    /// </summary>
    void GetCorrespondType()
    {
        if (GlobalData.Instance.m_RuleDic == null)
            return;
        // The last rule's layer, plus m_iCloudMaxSpeed, marks where the rule table stops applying.
        m_layerSum = GlobalData.Instance.m_RuleDic[GlobalData.Instance.m_RuleDic.Count - 1].layer + m_iCloudMaxSpeed;
        if (m_iCurLine <= m_layerSum)
        {
            // Only a rule whose layer equals the current line changes the thresholds. Lines with
            // no matching rule keep the values from an earlier call.
            for (int i = 0; i < GlobalData.Instance.m_RuleDic.Count; i++)
            {
                if (m_iCurLine == GlobalData.Instance.m_RuleDic[i].layer)
                {
                    m_ClothBigRan = GlobalData.Instance.m_RuleDic[i].pointA;
                    m_ClothSmallRan = GlobalData.Instance.m_RuleDic[i].pointB;
                    m_ClothOddRan = GlobalData.Instance.m_RuleDic[i].pointC;
                }
            }
        }
        else
        {
            // Past the table, each call shrinks every threshold by 5% until it reaches 5 or less,
            // and then pins it at 5. Example: 5.2 becomes 4.94, and the next call sets it to 5.
            if(m_ClothBigRan>5)
            {
                m_ClothBigRan = m_ClothBigRan * 0.95f;
            }
            else
            {
                m_ClothBigRan = 5;
            }

            if (m_ClothSmallRan > 5)
            {
                m_ClothSmallRan = m_ClothSmallRan * 0.95f;
            }
            else
            {
                m_ClothSmallRan = 5;
            }

            if (m_ClothOddRan > 5)
            {
                m_ClothOddRan = m_ClothOddRan * 0.95f;
            }
            else
            {
                m_ClothOddRan = 5;
            }
        }   
    }

    /// <summary>
    /// Gives each hero three random clothing serials from GlobalData. Each serial is passed to
    /// GetHero1Clothes or GetHero0Clothes, then all five suit slots are refreshed.
    /// </summary>
    public void GetAdAssist()
    {
        // The list is cleared first so only this call's three serials are applied. It is cleared
        // again before hero 0's batch.
        m_NewPackList.Clear();
      
        int curNum = 3;
        int serial = GlobalData.Instance.GetRanInt(0, m_iMaxRowNum);
        for (int a = 0; a < curNum; a++)
        {
            m_NewPackList.Add(GlobalData.Instance.GetRanClothesSerial());
        }
        for (int i = 0; i < m_NewPackList.Count; i++)
        {
            GetHero1Clothes(m_NewPackList[i]);
        }
        ChangeHero1Suit(SuitSerial.Shangyi);
        ChangeHero1Suit(SuitSerial.Kuzi);
        ChangeHero1Suit(SuitSerial.Toushi);
        ChangeHero1Suit(SuitSerial.Neiyi);
        ChangeHero1Suit(SuitSerial.Neiku);
        m_NewPackList.Clear();
        curNum = 3;
        serial = GlobalData.Instance.GetRanInt(0, m_iMaxRowNum);
        for (int a = 0; a < curNum; a++)
        {
            m_NewPackList.Add(GlobalData.Instance.GetRanClothesSerial());
        }
        for (int i = 0; i < m_NewPackList.Count; i++)
        {
            GetHero0Clothes(m_NewPackList[i]);
        }
        ChangeHero0Suit(SuitSerial.Shangyi);
        ChangeHero0Suit(SuitSerial.Kuzi);
        ChangeHero0Suit(SuitSerial.Toushi);
        ChangeHero0Suit(SuitSerial.Neiyi);
        ChangeHero0Suit(SuitSerial.Neiku);
        // Places the hero parent directly after the idle eagle parent among its siblings. In Unity
        // UI a later sibling is drawn on top.
        m_HeroParentTran.SetSiblingIndex(m_IdleEagleParTran.GetSiblingIndex() + 1);
    }

    /// <summary>
    /// Shows the Watch panel and turns on exactly one of each CN/EN pair. g_Language 1 selects CN,
    /// and any other value selects EN.
    /// </summary>
    void ShowAdsUI()
    {
        m_UICtrl.transform.Find("Watch").gameObject.SetActive(true);
        if(GlobalData.Instance.g_Language == 1)
        {
            m_UICtrl.transform.Find("Watch/TipCN").gameObject.SetActive(true);
            m_UICtrl.transform.Find("Watch/TipEN").gameObject.SetActive(false);
            m_UICtrl.transform.Find("Watch/WaCN").gameObject.SetActive(true);
            m_UICtrl.transform.Find("Watch/WaEN").gameObject.SetActive(false);
        }
        else
        {
            m_UICtrl.transform.Find("Watch/TipCN").gameObject.SetActive(false);
            m_UICtrl.transform.Find("Watch/TipEN").gameObject.SetActive(true);
            m_UICtrl.transform.Find("Watch/WaCN").gameObject.SetActive(false);
            m_UICtrl.transform.Find("Watch/WaEN").gameObject.SetActive(true);
        }
        
    }

    /// <summary>
    /// Looks up UICtrl from the sibling named UI on first use.
    /// </summary>
    public  void GetHeroesClothes()
    {
        if (m_UICtrl == null)
        {
            m_UICtrl = transform.parent.Find("UI").GetComponent<UICtrl>();
        }
        // Only the first entry of each slot list is copied. An empty list writes 0.
        m_UICtrl.m_Hero0Cloth[0] = m_Hero0_0List.Count>0?m_Hero0_0List[0]:0;
        m_UICtrl.m_Hero0Cloth[1] = m_Hero0_1List.Count > 0 ? m_Hero0_1List[0] : 0;
        m_UICtrl.m_Hero0Cloth[2] = m_Hero0_2List.Count > 0 ? m_Hero0_2List[0] : 0;
        m_UICtrl.m_Hero0Cloth[3] = m_Hero0_3List.Count > 0 ? m_Hero0_3List[0] : 0;
        m_UICtrl.m_Hero0Cloth[4] = m_Hero0_4List.Count > 0 ? m_Hero0_4List[0] : 0;

        m_UICtrl.m_Hero1Cloth[0] = m_Hero1_0List.Count>0? m_Hero1_0List[0]:0;
        m_UICtrl.m_Hero1Cloth[1] = m_Hero1_1List.Count > 0 ? m_Hero1_1List[0] : 0;
        m_UICtrl.m_Hero1Cloth[2] = m_Hero1_2List.Count > 0 ? m_Hero1_2List[0] : 0;
        m_UICtrl.m_Hero1Cloth[3] = m_Hero1_3List.Count > 0 ? m_Hero1_3List[0] : 0;
        m_UICtrl.m_Hero1Cloth[4] = m_Hero1_4List.Count > 0 ? m_Hero1_4List[0] : 0;
    }

    #region 老鹰鸟窝算法处理
    void RanEagPosLine(int iStartLine)
    {
        if (iStartLine < 93)
        {
            m_EagIndexTwo++;
            if (m_EagIndexTwo > 11)
            {
                // New lists are built, so the previous nests disappear from GetCurTypeByRan at
                // once.
                m_EagLineList = new List<int>();
                m_EagPowList = new List<int>();
                m_EagPosList = new List<int>();

                // Each of the three nests gets its own random line from iStartLine upward within
                // m_iRow lines. Their columns are drawn from bands starting at 0, 4 and 8.
                m_EagLineList.Add(GlobalData.Instance.GetRanInt(iStartLine, iStartLine + m_iRow));
                m_EagPowList.Add(GlobalData.Instance.GetRanInt(0, 3));
                m_EagPosList.Add(m_EagLineList[0] * m_iMaxRowNum + m_EagPowList[0]);
                m_EagPosList.Add(m_EagLineList[0] * m_iMaxRowNum + m_EagPowList[0] + 1);

                m_EagLineList.Add(GlobalData.Instance.GetRanInt(iStartLine, iStartLine + m_iRow));
                m_EagPowList.Add(GlobalData.Instance.GetRanInt(4, 7));
                m_EagPosList.Add(m_EagLineList[1] * m_iMaxRowNum + m_EagPowList[1]);
                m_EagPosList.Add(m_EagLineList[1] * m_iMaxRowNum + m_EagPowList[1] + 1);

                m_EagLineList.Add(GlobalData.Instance.GetRanInt(iStartLine, iStartLine + m_iRow));
                m_EagPowList.Add(GlobalData.Instance.GetRanInt(8, 11));
                m_EagPosList.Add(m_EagLineList[2] * m_iMaxRowNum + m_EagPowList[2]);
                m_EagPosList.Add(m_EagLineList[2] * m_iMaxRowNum + m_EagPowList[2] + 1);

                m_EagIndexTwo = 0;
            }
        }
        else
        {
            m_EagIndexFour++;
            if (m_EagIndexFour > 7)
            {
                m_EagLineList = new List<int>();
                m_EagPowList = new List<int>();
                m_EagPosList = new List<int>();

                m_EagLineList.Add(GlobalData.Instance.GetRanInt(iStartLine, iStartLine + 8));
                m_EagPowList.Add(GlobalData.Instance.GetRanInt(0, 4));
                m_EagPosList.Add(m_EagLineList[0] * m_iMaxRowNum + m_EagPowList[0]);

                m_EagLineList.Add(GlobalData.Instance.GetRanInt(iStartLine, iStartLine + 8));
                m_EagPowList.Add(GlobalData.Instance.GetRanInt(4, 8));
                m_EagPosList.Add(m_EagLineList[1] * m_iMaxRowNum + m_EagPowList[1]);

                m_EagLineList.Add(GlobalData.Instance.GetRanInt(iStartLine, iStartLine + 8));
                m_EagPowList.Add(GlobalData.Instance.GetRanInt(8, m_iRow));
                m_EagPosList.Add(m_EagLineList[2] * m_iMaxRowNum + m_EagPowList[2]);
                m_EagIndexFour = 0;
            }
        }

    }

    void RanPack(int iStartLine)
    {
        if (iStartLine <= 85)
        {
            m_PackIndexTwo++;
            if (m_PackIndexTwo > 1)
            {
                m_PackLineList = new List<int>();
                m_PackPowList = new List<int>();
                m_PackPosList = new List<int>();
                m_PackLineList.Add(GlobalData.Instance.GetRanInt(iStartLine, iStartLine + 2));
                m_PackPowList.Add(GlobalData.Instance.GetRanInt(0, m_iRow));
                // The overlap test reads m_EagPosList, so it only avoids nests already generated.
                // Each nest serial that matches causes one re-roll of the column.
                for (int i = 0; i < m_EagPosList.Count; i++)
                {
                    if (m_PackLineList[0] * m_iMaxRowNum + m_PackPowList[0] == m_EagPosList[i])
                    {
                        m_PackPowList[0] = GlobalData.Instance.GetRanInt(0, m_iRow);
                    }
                }
                m_PackPosList.Add(m_PackLineList[0] * m_iMaxRowNum + m_PackPowList[0]);
                m_PackIndexTwo = 0;
            }
        }
        else
        {
            m_PackIndexFour++;
            if (m_PackIndexFour > 2)
            {
                m_PackLineList = new List<int>();
                m_PackPowList = new List<int>();
                m_PackPosList = new List<int>();

                m_PackLineList.Add(GlobalData.Instance.GetRanInt(iStartLine, iStartLine + 3));
                m_PackPowList.Add(GlobalData.Instance.GetRanInt(0, 4));

                m_PackLineList.Add(GlobalData.Instance.GetRanInt(iStartLine, iStartLine + 3));
                m_PackPowList.Add(GlobalData.Instance.GetRanInt(4, 8));

                m_PackLineList.Add(GlobalData.Instance.GetRanInt(iStartLine, iStartLine + 3));
                m_PackPowList.Add(GlobalData.Instance.GetRanInt(8, m_iRow));

                // Each pack is tested against every nest serial independently and keeps its own
                // column band when re-rolled.
                for (int i = 0; i < m_EagPosList.Count; i++)
                {
                    if (m_PackLineList[0] * m_iMaxRowNum + m_PackPowList[0] == m_EagPosList[i])
                    {
                        m_PackPowList[0] = GlobalData.Instance.GetRanInt(0, 4);
                    }
                    if (m_PackLineList[1] * m_iMaxRowNum + m_PackPowList[1] == m_EagPosList[i])
                    {
                        m_PackPowList[1] = GlobalData.Instance.GetRanInt(4, 8);
                    }
                    if (m_PackLineList[2] * m_iMaxRowNum + m_PackPowList[2] == m_EagPosList[i])
                    {
                        m_PackPowList[2] = GlobalData.Instance.GetRanInt(8, m_iRow);
                    }
                }
                m_PackPosList.Add(m_PackLineList[0] * m_iMaxRowNum + m_PackPowList[0]);
                m_PackPosList.Add(m_PackLineList[1] * m_iMaxRowNum + m_PackPowList[1]);
                m_PackPosList.Add(m_PackLineList[2] * m_iMaxRowNum + m_PackPowList[2]);

                m_PackIndexFour = 0;
            }
        }
    }
    #endregion
}
