/*
 * Runs the board's clothes and grid cells: a scrolling set of cells keyed as row times
 * m_iMaxRowNum plus column, with each cell's transform, type, clothes serial and shown item held
 * in m_GridMap, m_GridTypeMap, m_GridClothesMap and m_ItemsMap under that same key. GridInit
 * builds the first m_iLines rows, and ShowUpperGrid then moves the oldest row to the top, rolling
 * a new type for each cell and spawning its item through ShowNewItems. When a hero lands on a
 * cell, GetClothesAfterMove adds clothes or a pack to that hero's five per-category lists, handles
 * an eagle nest, or shows the wear screen when the hero has nothing left. DropHero0Clothes and
 * DropHero1Clothes work the other way, taking one item off the front of a list and leaving it on
 * the hero's current cell. Item objects are reused through GetNewItems and RecycleItems.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;


public partial class LayoutCtrl : MonoBehaviour
{
    /// <summary>
    /// Takes at most one piece of clothing off hero 1 and leaves it on the cell hero 1 stands on,
    /// so that cell becomes a Clothes cell that can be collected again. The three outer categories
    /// are tried in a rotated order chosen at random, and the two lists tried last are used only
    /// when all three are empty.
    /// </summary>
    private void DropHero1Clothes()
    {
        Transform BackTran = m_GridMap[m_iHero1Serial];
        // A result of 0, 1 or 2 picks which list is tried first, with the other two following in
        // cyclic order (1 tries 1, 2, 0); any other value skips the switch and goes straight to
        // the fallback lists.
        int iRan = GlobalData.Instance.GetRanInt(0, 3);
        // Stays 0 until something is dropped; every later block checks it, so once one item is
        // dropped no other list is touched and the cell holds one item.
        int iDropNum = 0;
        switch (iRan)
        {
            case 0:
                if (m_Hero1_0List.Count > 0)//上衣
                {
                    // Index 0 is the piece most recently added, because GetHero1Clothes inserts at
                    // the front, so drops undo pickups in last-in, first-out order.
                    DropClothesFromHero(m_iHero1Serial, m_Hero1_0List[0], BackTran.localPosition);
                    // The cell type and the clothes serial are written here so that
                    // GetClothesAfterMove treats this cell like any other Clothes cell when a hero
                    // steps on it.
                    m_GridTypeMap[m_iHero1Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero1Serial] = m_Hero1_0List[0];
                    m_Hero1_0List.RemoveAt(0);
                    iDropNum++;
                    // Called after RemoveAt, so the suit shown for this category is worked out
                    // from what is left in the list.
                    ChangeHero1Suit(SuitSerial.Shangyi);
                }
                if (m_Hero1_1List.Count > 0 && iDropNum == 0)//裤子
                {
                    DropClothesFromHero(m_iHero1Serial, m_Hero1_1List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero1Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero1Serial] = m_Hero1_1List[0];
                    m_Hero1_1List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero1Suit(SuitSerial.Kuzi);
                }
                if (m_Hero1_2List.Count > 0 && iDropNum == 0)//头饰
                {
                    DropClothesFromHero(m_iHero1Serial, m_Hero1_2List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero1Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero1Serial] = m_Hero1_2List[0];
                    m_Hero1_2List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero1Suit(SuitSerial.Toushi);
                }
                break;
            case 1:
                if (m_Hero1_1List.Count > 0)//裤子
                {
                    DropClothesFromHero(m_iHero1Serial, m_Hero1_1List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero1Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero1Serial] = m_Hero1_1List[0];
                    m_Hero1_1List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero1Suit(SuitSerial.Kuzi);
                }
                if (m_Hero1_2List.Count > 0 && iDropNum == 0)//头饰
                {
                    DropClothesFromHero(m_iHero1Serial, m_Hero1_2List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero1Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero1Serial] = m_Hero1_2List[0];
                    m_Hero1_2List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero1Suit(SuitSerial.Toushi);
                }
                if (m_Hero1_0List.Count > 0 && iDropNum == 0)//上衣
                {
                    DropClothesFromHero(m_iHero1Serial, m_Hero1_0List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero1Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero1Serial] = m_Hero1_0List[0];
                    m_Hero1_0List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero1Suit(SuitSerial.Shangyi);
                }
                break;
            case 2:
                if (m_Hero1_2List.Count > 0)//头饰
                {
                    DropClothesFromHero(m_iHero1Serial, m_Hero1_2List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero1Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero1Serial] = m_Hero1_2List[0];
                    m_Hero1_2List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero1Suit(SuitSerial.Toushi);
                }
                if (m_Hero1_0List.Count > 0 && iDropNum == 0)//上衣
                {
                    DropClothesFromHero(m_iHero1Serial, m_Hero1_0List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero1Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero1Serial] = m_Hero1_0List[0];
                    m_Hero1_0List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero1Suit(SuitSerial.Shangyi);
                }
                if (m_Hero1_1List.Count > 0 && iDropNum == 0)//裤子
                {
                    DropClothesFromHero(m_iHero1Serial, m_Hero1_1List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero1Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero1Serial] = m_Hero1_1List[0];
                    m_Hero1_1List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero1Suit(SuitSerial.Kuzi);
                }
                break;
            default:
                break;
        }

        // Reached with iDropNum still 0 only when the list chosen by the switch and both lists
        // after it were empty.
        if (m_Hero1_3List.Count > 0 && iDropNum == 0)//内衣
        {
            DropClothesFromHero(m_iHero1Serial, m_Hero1_3List[0], BackTran.localPosition);
            m_GridTypeMap[m_iHero1Serial] = GridType.Clothes;
            m_GridClothesMap[m_iHero1Serial] = m_Hero1_3List[0];
            m_Hero1_3List.RemoveAt(0);
            iDropNum++;
            ChangeHero1Suit(SuitSerial.Neiyi);
        }
        if (m_Hero1_4List.Count > 0 && iDropNum == 0)//内裤
        {
            DropClothesFromHero(m_iHero1Serial, m_Hero1_4List[0], BackTran.localPosition);
            m_GridTypeMap[m_iHero1Serial] = GridType.Clothes;
            m_GridClothesMap[m_iHero1Serial] = m_Hero1_4List[0];
            m_Hero1_4List.RemoveAt(0);
            // iDropNum is not raised here because no check comes after this block.
            ChangeHero1Suit(SuitSerial.Neiku);
        }

        // Refreshes the count even when every list was empty and nothing was dropped.
        m_UICtrl.RefreshHero1Num(HERO1NUM);
    }

    /// <summary>
    /// Does the same as DropHero1Clothes for hero 0, using its own serial, lists and suit and count
    /// updates; the two methods must be changed together to keep the heroes matched.
    /// </summary>
    private void DropHero0Clothes()
    {
        Transform BackTran = m_GridMap[m_iHero0Serial];
        // As for hero 1, 0, 1 and 2 rotate the order of the first three lists, and any other value
        // leaves only the fallback lists.
        int iRan = GlobalData.Instance.GetRanInt(0, 3);
        int iDropNum = 0;
        switch (iRan)
        {
            case 0:
                if (m_Hero0_0List.Count > 0)//上衣
                {
                    DropClothesFromHero(m_iHero0Serial, m_Hero0_0List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero0Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero0Serial] = m_Hero0_0List[0];
                    m_Hero0_0List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero0Suit(SuitSerial.Shangyi);
                }
                if (m_Hero0_1List.Count > 0 && iDropNum == 0)//裤子
                {
                    DropClothesFromHero(m_iHero0Serial, m_Hero0_1List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero0Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero0Serial] = m_Hero0_1List[0];
                    m_Hero0_1List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero0Suit(SuitSerial.Kuzi);
                }
                if (m_Hero0_2List.Count > 0 && iDropNum == 0)//头饰
                {
                    DropClothesFromHero(m_iHero0Serial, m_Hero0_2List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero0Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero0Serial] = m_Hero0_2List[0];
                    m_Hero0_2List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero0Suit(SuitSerial.Toushi);
                }
                break;
            case 1:
                if (m_Hero0_1List.Count > 0)//裤子
                {
                    DropClothesFromHero(m_iHero0Serial, m_Hero0_1List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero0Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero0Serial] = m_Hero0_1List[0];
                    m_Hero0_1List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero0Suit(SuitSerial.Kuzi);
                }
                if (m_Hero0_2List.Count > 0 && iDropNum == 0)//头饰
                {
                    DropClothesFromHero(m_iHero0Serial, m_Hero0_2List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero0Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero0Serial] = m_Hero0_2List[0];
                    m_Hero0_2List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero0Suit(SuitSerial.Toushi);
                }
                if (m_Hero0_0List.Count > 0 && iDropNum == 0)//上衣
                {
                    DropClothesFromHero(m_iHero0Serial, m_Hero0_0List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero0Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero0Serial] = m_Hero0_0List[0];
                    m_Hero0_0List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero0Suit(SuitSerial.Shangyi);
                }
                break;
            case 2:
                if (m_Hero0_2List.Count > 0)//头饰
                {
                    DropClothesFromHero(m_iHero0Serial, m_Hero0_2List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero0Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero0Serial] = m_Hero0_2List[0];
                    m_Hero0_2List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero0Suit(SuitSerial.Toushi);
                }
                if (m_Hero0_0List.Count > 0 && iDropNum == 0)//上衣
                {
                    DropClothesFromHero(m_iHero0Serial, m_Hero0_0List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero0Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero0Serial] = m_Hero0_0List[0];
                    m_Hero0_0List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero0Suit(SuitSerial.Shangyi);
                }
                if (m_Hero0_1List.Count > 0 && iDropNum == 0)//裤子
                {
                    DropClothesFromHero(m_iHero0Serial, m_Hero0_1List[0], BackTran.localPosition);
                    m_GridTypeMap[m_iHero0Serial] = GridType.Clothes;
                    m_GridClothesMap[m_iHero0Serial] = m_Hero0_1List[0];
                    m_Hero0_1List.RemoveAt(0);
                    iDropNum++;
                    ChangeHero0Suit(SuitSerial.Kuzi);
                }
                break;
            default:
                break;
        }

        if (m_Hero0_3List.Count > 0 && iDropNum == 0)//内衣
        {
            DropClothesFromHero(m_iHero0Serial, m_Hero0_3List[0], BackTran.localPosition);
            m_GridTypeMap[m_iHero0Serial] = GridType.Clothes;
            m_GridClothesMap[m_iHero0Serial] = m_Hero0_3List[0];
            m_Hero0_3List.RemoveAt(0);
            iDropNum++;
            ChangeHero0Suit(SuitSerial.Neiyi);
        }

        // Tried last, only when the four earlier lists gave nothing, so it does not raise
        // iDropNum.
        if (m_Hero0_4List.Count > 0 && iDropNum == 0)//内裤
        {
            DropClothesFromHero(m_iHero0Serial, m_Hero0_4List[0], BackTran.localPosition);
            m_GridTypeMap[m_iHero0Serial] = GridType.Clothes;
            m_GridClothesMap[m_iHero0Serial] = m_Hero0_4List[0];
            m_Hero0_4List.RemoveAt(0);
            ChangeHero0Suit(SuitSerial.Neiku);
        }

        m_UICtrl.RefreshHero0Num(HERO0NUM);
    }


    /// <summary>
    /// Settles what happens after a hero's move onto the cell now held in m_iHero0Serial or
    /// m_iHero1Serial. Clothes and Pack cells hand their contents to the hero and free the item; a
    /// nest cell marks the nest used and either drops the fallen eagle or creates a new one; any
    /// other cell checks whether the hero has run out of clothes.
    /// </summary>
    private void GetClothesAfterMove(bool bHero0Move)
    {
        // Runs before the cell checks, so the backdrop is moved even when the hero's cell is not
        // in m_GridTypeMap and the method returns early.
        ChangeBackPos();
        if (m_iCurLine < 19)
        {
            m_UICtrl.ShowNumber();
        }
        if (bHero0Move)
        {
            // A hero can stand on a key that was never given a type; nothing is collected and no
            // game-over check is made in that case.
            if (!m_GridTypeMap.ContainsKey(m_iHero0Serial))
                return;
            if (m_GridTypeMap[m_iHero0Serial] == GridType.Clothes)
            {
                // Starts the pickup effect while m_GridClothesMap still holds this cell's serial,
                // since the effect reads its sprite from there.
                ShowGetCloEffect(m_iHero0Serial, true);
                m_AudioMgr.PlayDynamicAudioByName(MusicType.BaJi);
                if (m_GridClothesMap.ContainsKey(m_iHero0Serial))
                {
                    GetHero0Clothes(m_GridClothesMap[m_iHero0Serial]);
                }
           
                // Frees the item object; the cell's entries in m_GridTypeMap and m_GridClothesMap
                // are left as they are.
                RecycleItems(m_iHero0Serial);
            }
            else if (m_GridTypeMap[m_iHero0Serial] == GridType.Pack)
            {
                // m_NewPackList is shared with PackShowClothes and the loop below, so it is
                // cleared before each pack to avoid leftovers from the last one.
                m_NewPackList.Clear();
                m_AudioMgr.PlayDynamicAudioByName(MusicType.Pack);

                int iPackRan = GlobalData.Instance.GetRanInt(0, m_iMaxRowNum);
                // Values below 80 take the list built by GetPackClothe; other values fill the pack
                // with exactly five random serials.
                if (iPackRan < 80)//随机衣服被打包
                {
                    GlobalData.Instance.GetPackClothe(ref m_NewPackList);
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        m_NewPackList.Add(GlobalData.Instance.GetRanClothesSerial());
                    }
                }

                // The UI is handed the filled list before the pieces are added to the hero, and
                // the cell's world position is used as the starting point.
                PackShowClothes(true, m_GridMap[m_iHero0Serial].position);
                for (int i = 0; i < m_NewPackList.Count; i++)
                {
                    GetHero0Clothes(m_NewPackList[i]);
                }
                RecycleItems(m_iHero0Serial);
            }
            // This is a separate if, not part of the chain above, so a Clothes or Pack cell also
            // goes to the else branch below and its out-of-clothes check.
            if (m_GridTypeMap[m_iHero0Serial] == GridType.EagleNest && m_EagleNestDic.ContainsKey(m_iHero0Serial))
            {
                // Marks the nest at this key as used before the item is freed.
                m_EagleNestDic[m_iHero0Serial] = false;
                RecycleItems(m_iHero0Serial);
                // With m_CatchEagle set, a hero with no clothes left and no chest hair stops here;
                // the ads UI is shown on the first time and, when m_AlreadyPlay is set, the
                // restart prompt with m_bRestart raised.
                if (m_CatchEagle && HERO0NUM <= 0 && !m_bHero0ChestHair)
                {
                    if (!m_AlreadyPlay)
                    {
                        m_UICtrl.ShowWear();
                        ShowAdsUI();
                    }
                    else
                    {
                        m_bRestart = true;
                        m_UICtrl.ShowWear();
                        ShowRestart();
                    }
                    return;
                }
                if (m_CatchEagle)
                {
                    // The fallen eagle and its shadow are placed at this cell's local position.
                    m_FallenEagle.localPosition = m_GridMap[m_iHero0Serial].localPosition;
                    m_FallenEagle.gameObject.SetActive(true);
                    m_FallenShadow.gameObject.SetActive(true);
                }
                else
                {
                    // Records where the eagle starts (120 right and 160 up from the cell), where
                    // hero 0 is and where this layout is before the eagle is created, then passes
                    // hero 0 first to SetRotParent.
                    m_EagleFlyOriginPos = m_GridMap[m_iHero0Serial].localPosition + new Vector3(120f, 160f);
                    m_Hero0OriginPos = m_GridMap[m_iHero0Serial].localPosition;
                    m_TranOriginPos = transform.localPosition;
                    CreateEagle(m_iHero0Serial);
                    SetRotParent(m_Hero0Tran, m_Hero1Tran, m_CurEagle);
                }
            }
            else
            {
                // Game-over check for every cell that is not a nest: no clothes counted by
                // HERO0NUM and no chest hair shows the wear screen, then ads on the first time or
                // the restart prompt once m_AlreadyPlay is set.
                if (HERO0NUM <= 0 && !m_bHero0ChestHair)
                {
                    if (!m_AlreadyPlay)
                    {
                        m_UICtrl.ShowWear();
                        ShowAdsUI();
                    }
                    else
                    {
                        m_bRestart = true;
                        m_UICtrl.ShowWear();
                        ShowRestart();
                    }
                    return;
                }
            }
        }
        else
        {
            // Hero 1 side, matching the hero 0 branch except for the lists, the count and the
            // flags it uses.
            if (!m_GridTypeMap.ContainsKey(m_iHero1Serial))
                return;
            if (m_GridTypeMap[m_iHero1Serial] == GridType.Clothes)
            {
                ShowGetCloEffect(m_iHero1Serial, false);
                m_AudioMgr.PlayDynamicAudioByName(MusicType.BaJi);
                if (m_GridClothesMap.ContainsKey(m_iHero1Serial))
                {
                    GetHero1Clothes(m_GridClothesMap[m_iHero1Serial]);
                }

                RecycleItems(m_iHero1Serial);
            }
            else if (m_GridTypeMap[m_iHero1Serial] == GridType.Pack)
            {
                m_NewPackList.Clear();
                m_AudioMgr.PlayDynamicAudioByName(MusicType.Pack);

                int iPackRan = GlobalData.Instance.GetRanInt(0, m_iMaxRowNum);
                if (iPackRan < 80)//随机衣服被打包
                {
                    GlobalData.Instance.GetPackClothe(ref m_NewPackList);
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        m_NewPackList.Add(GlobalData.Instance.GetRanClothesSerial());
                    }
                }

                PackShowClothes(false, m_GridMap[m_iHero1Serial].position);
                for (int i = 0; i < m_NewPackList.Count; i++)
                {
                    GetHero1Clothes(m_NewPackList[i]);
                }
                RecycleItems(m_iHero1Serial);
            }
            if (m_GridTypeMap[m_iHero1Serial] == GridType.EagleNest && m_EagleNestDic.ContainsKey(m_iHero1Serial))
            {
                m_EagleNestDic[m_iHero1Serial] = false;
                RecycleItems(m_iHero1Serial);
                if (m_CatchEagle && HERO1NUM <= 0 && !m_bHero1ChestHair)
                {
                    if (!m_AlreadyPlay)
                    {
                        m_UICtrl.ShowWear();
                        ShowAdsUI();
                    }
                    else
                    {
                        m_bRestart = true;
                        m_UICtrl.ShowWear();
                        ShowRestart();
                    }
                    return;
                }
                if (m_CatchEagle)
                {
                    m_FallenEagle.localPosition = m_GridMap[m_iHero1Serial].localPosition;
                    m_FallenEagle.gameObject.SetActive(true);
                    m_FallenShadow.gameObject.SetActive(true);
                }
                else
                {
                    // Unlike the hero 0 branch, m_Hero0OriginPos here is taken from hero 0's own
                    // transform rather than the cell, and hero 1 is passed first to SetRotParent.
                    m_EagleFlyOriginPos = m_GridMap[m_iHero1Serial].localPosition + new Vector3(120f, 160f);
                    m_Hero0OriginPos = m_Hero0Tran.localPosition;
                    m_TranOriginPos = transform.localPosition;
                    CreateEagle(m_iHero1Serial);
                    SetRotParent(m_Hero1Tran, m_Hero0Tran, m_CurEagle);
                }
            }
            else
            {
                if (HERO1NUM <= 0 && !m_bHero1ChestHair)
                {
                    if (!m_AlreadyPlay)
                    {
                        m_UICtrl.ShowWear();
                        ShowAdsUI();
                    }
                    else
                    {
                        m_bRestart = true;
                        m_UICtrl.ShowWear();
                        ShowRestart();
                    }
                    return;
                }
            }
        }

    }


    /// <summary>
    /// Passes the shared m_NewPackList to the UI, so the caller has to fill it first.
    /// </summary>
    private void PackShowClothes(bool bHero0, Vector3 StartVec)
    {
        m_UICtrl.ShowPackClothes(bHero0, StartVec, m_NewPackList);
    }


    /// <summary>
    /// Starts the pickup effect for the clothes on GridID: hides the item on the board and shows
    /// two copies of the suit sprite at the item's spot, one on the white image and one on the
    /// scaled image. Does nothing if the cell has no item, but once past that check it reads
    /// m_GridClothesMap[GridID] directly, so the cell needs a serial there.
    /// </summary>
    private void ShowGetCloEffect(int GridID, bool bHero0)
    {
        if (!m_ItemsMap.ContainsKey(GridID))
            return;
        // m_ItemsMap holds the Real child image, so its parent is the whole pooled item (image
        // plus shadow) that gets hidden.
        m_ItemsMap[GridID].transform.parent.gameObject.SetActive(false);
        Sprite oriclo = GlobalData.Instance.GetHeroSuitByID(m_GridClothesMap[GridID]);
        // The item sits 135 below its cell (see ShowNewItems), so adding 135 back puts both effect
        // images on the cell itself.
        Vector3 Ovec = m_ItemsMap[GridID].transform.parent.localPosition;
        m_WhiteImg.sprite = oriclo;
        m_WhiteImg.transform.localPosition = Ovec + new Vector3(0f, 135f, 0f);
        // Both effect timers start again at 0 and the material's Width at 0, and m_bGetting is set
        // last.
        m_WhiteMat.SetFloat("Width", 0f);
        m_WhiteImg.gameObject.SetActive(true);
        m_WhiteCloTime = 0f;


        m_ScaleCloTran.GetComponent<Image>().sprite = oriclo;
        m_ScaleCloTran.localScale = new Vector3(1f, 1f, 1f);
        m_ScaleCloTran.localPosition = Ovec + new Vector3(0f, 135f, 0f);
        m_ScaleImg.color = Color.white;
        m_ScaleCloTran.gameObject.SetActive(true);
        m_GetCloTime = 0f;

        m_UICtrl.ShowClothes(bHero0, m_GridMap[GridID].position, m_GridClothesMap[GridID]);
        m_bGetting = true;
    }


    /// <summary>
    /// Adds a serial to hero 0's list for its category and updates the suit and the count. The
    /// category is the tens digit minus one: 1234 gives 1234 / 10 = 123, 123 % 10 = 3, minus 1 = 2.
    /// A serial whose result is not one of the five listed members leaves every list unchanged and
    /// only refreshes the count.
    /// </summary>
    private void GetHero0Clothes(int iSerial)
    {
        SuitSerial suit = (SuitSerial)((iSerial/10) % 10 - 1);
        switch (suit)
        {
            case SuitSerial.Shangyi:
                // Inserted at the front, so DropHero0Clothes gives this piece back first.
                m_Hero0_0List.Insert(0, iSerial);
                ChangeHero0Suit(SuitSerial.Shangyi);
                break;
            case SuitSerial.Kuzi:
                m_Hero0_1List.Insert(0, iSerial);
                ChangeHero0Suit(SuitSerial.Kuzi);
                break;
            case SuitSerial.Toushi:
                m_Hero0_2List.Insert(0, iSerial);
                ChangeHero0Suit(SuitSerial.Toushi);
                break;
            case SuitSerial.Neiyi:
                m_Hero0_3List.Insert(0, iSerial);
                ChangeHero0Suit(SuitSerial.Neiyi);
                break;
            case SuitSerial.Neiku:
                m_Hero0_4List.Insert(0, iSerial);
                ChangeHero0Suit(SuitSerial.Neiku);
                break;
        }
        m_UICtrl.RefreshHero0Num(HERO0NUM);
    }


    /// <summary>
    /// Same as GetHero0Clothes for hero 1's lists, suit and count.
    /// </summary>
    private void GetHero1Clothes(int iSerial)
    {
        SuitSerial suit = (SuitSerial)((iSerial / 10) % 10 - 1);
        switch (suit)
        {
            case SuitSerial.Shangyi:
                m_Hero1_0List.Insert(0, iSerial);
                ChangeHero1Suit(SuitSerial.Shangyi);
                break;
            case SuitSerial.Kuzi:
                m_Hero1_1List.Insert(0, iSerial);
                ChangeHero1Suit(SuitSerial.Kuzi);
                break;
            case SuitSerial.Toushi:
                m_Hero1_2List.Insert(0, iSerial);
                ChangeHero1Suit(SuitSerial.Toushi);
                break;
            case SuitSerial.Neiyi:
                m_Hero1_3List.Insert(0, iSerial);
                ChangeHero1Suit(SuitSerial.Neiyi);
                break;
            case SuitSerial.Neiku:
                m_Hero1_4List.Insert(0, iSerial);
                ChangeHero1Suit(SuitSerial.Neiku);
                break;
        }
        m_UICtrl.RefreshHero1Num(HERO1NUM);
    }


    /// <summary>
    /// Each time m_fDanmuTime passes m_fDanmuInterval, m_DanmuID goes up by 10 and content is
    /// requested for IDs 10, 20, 30 and 40. When it reaches 50 no request is sent, and the &lt; 50
    /// check then stops all further steps until ShowUpperGrid resets m_DanmuID to 0.
    /// </summary>
    private void DanmuJudge()
    {
        m_fDanmuTime += Time.deltaTime;
        if (m_fDanmuTime > m_fDanmuInterval && m_DanmuID < 50)
        {
            m_DanmuID = m_DanmuID + 10;
            m_fDanmuTime = 0f;
            if (m_DanmuID == 50)
            {
                return;
            }
            // Language 0 uses GetYiyanContent and any other value uses GetYiyanContentCHS, with
            // the same two arguments.
            if (GlobalData.Instance.g_Language == 0)
            {
                Helper.GetSocketClient().GetYiyanContent(m_LastWordsID, m_DanmuID);
            }
            else
            {
                Helper.GetSocketClient().GetYiyanContentCHS(m_LastWordsID, m_DanmuID);
            }
        }
    }

    /// <summary>
    /// Returns the cell with the lowest local y of all cells in m_GridMap, keeping the first one
    /// found when two tie, or null if the map is empty.
    /// </summary>
    private Transform GetBottomGrid()
    {
        Transform BottomGrid = null;
        Transform ThisGrid = null;
        for (int i = 0; i < m_GridMap.Count; i++)
        {
            ThisGrid = m_GridMap.ElementAt(i).Value;
            if (i == 0)
            {
                BottomGrid = ThisGrid;
                continue;
            }
           
            if (ThisGrid.localPosition.y < BottomGrid.localPosition.y)
            {
                BottomGrid = ThisGrid;
            }
        }
        return BottomGrid;
    }

    /// <summary>
    /// Moves the grid up one row: adds 2 to the score, requests new content every fifth call, and
    /// recycles the oldest row to the top unless the bottom row is too high on screen.
    /// </summary>
    private void ShowUpperGrid()
    {
        m_DanmuID = 0;
        m_fDanmuTime = 0f;
        m_CurrentScore += 2;
        // m_LastTemp counts calls from 0 to 5; on the fifth the request goes out with m_DanmuID 0
        // and m_LastWordsID moves on by one.
        m_LastTemp++;
        if (m_LastTemp == 5)
        {
            m_LastTemp = 0;
            if (GlobalData.Instance.g_Language == 0)
            {
                Helper.GetSocketClient().GetYiyanContent(m_LastWordsID, m_DanmuID);
            }
            else
            {
                Helper.GetSocketClient().GetYiyanContentCHS(m_LastWordsID, m_DanmuID);
            }
            m_LastWordsID++;
        }
        SetBestScore(m_CurrentScore);

        Transform tempTran = GetBottomGrid();
        // m_BottomPosY is scaled by Screen.height / 750 and the allowed gap is m_iNorHeight *
        // Screen.height / 2250; at a screen height of 1500 that is m_BottomPosY * 2 with a gap of
        // two thirds of m_iNorHeight. Above the gap raises m_iNotMovingLines and below it lowers
        // it.
        if (tempTran.position.y - m_BottomPosY * Screen.height / 750f > m_iNorHeight * Screen.height / 2250)
        {
            m_iNotMovingLines++;
        }
        else if (tempTran.position.y - m_BottomPosY * Screen.height / 750f < -(m_iNorHeight * Screen.height / 2250))
        {
            m_iNotMovingLines--;
        }

        bool bCallThis = false;
        // Starting from 0: a bottom row that is too high makes it 1 and then back to 0 here with
        // no row moved; a row that is too low makes it -1, then 0, and sets bCallThis so a second
        // row is moved by the call at the end.
        if (m_iNotMovingLines > 0)
        {
            m_iNotMovingLines--;
            return;
        }
        else if (m_iNotMovingLines < 0)
        {
            m_iNotMovingLines++;
            bCallThis = true;
        }

        ChangeBackPos();

        // The first key of the oldest live row; the grid always keeps m_iLines rows, from
        // m_iCurLine - m_iLines up to m_iCurLine - 1.
        m_iCurSerial = (m_iCurLine - m_iLines) * m_iMaxRowNum;
        int iNewSerial = 0;
        for (int i = 0; i < m_iRow; i++)
        {
            // Clouds, items and nest for the old key are released before the key is removed from
            // the maps below.
            CloudRecycle(m_iCurSerial);
            RecycleItems(m_iCurSerial);
            RecycleNest(m_iCurSerial);
            Transform BackTran = m_GridMap[m_iCurSerial];
            // The same transform is reused for the new top row, m_iCurLine, in column i.
            BackTran.localPosition = new Vector3((m_StartX + i * m_iNorWidth), (m_StartY + m_iCurLine * m_iNorHeight), 0f);
            iNewSerial = m_iCurLine * m_iMaxRowNum + i;
            GridType temptype = GetCurTypeByRan(iNewSerial);
            if (temptype != GridType.Empty)
            {
                ShowNewItems(BackTran.localPosition, temptype, iNewSerial);
            }
          
            // Old keys go from all three maps before the new ones are written, so the maps only
            // ever hold cells that are still on the board.
            m_GridTypeMap.Remove(m_iCurSerial);
            m_GridClothesMap.Remove(m_iCurSerial);
            m_GridMap.Remove(m_iCurSerial);

            m_GridTypeMap[iNewSerial] = temptype;
            m_GridMap[iNewSerial] = BackTran;
            BackTran.GetComponent<Image>().sprite = m_BackSpr[GetBackRanInt()];
            m_iCurSerial += 1;
        }

        // m_PosSerial and CloudCreate both take the key of the last column of the new row.
        m_PosSerial = iNewSerial;
        CloudCreate(iNewSerial);
        ShowMileStone(m_CurrentScore);
        m_UICtrl.ShowNumber();
        // m_iCurLine is raised before the row-based rolls so that RanEagPosLine and RanPack work
        // on the next row to be made, and m_iCurSerial is recomputed to point at the new oldest
        // row.
        m_iCurLine++;
        GetCorrespondType();
        RanEagPosLine(m_iCurLine);
        RanPack(m_iCurLine);
        m_iCurSerial = (m_iCurLine - m_iLines) * m_iMaxRowNum;
        if (bCallThis)
        {
            // Recursive call for a grid that fell too low; it runs the full score and content
            // steps again as well as moving another row.
            ShowUpperGrid();
        }
    }


    /// <summary>
    /// Returns an item object parented under m_ItemsPaTran, taking the last one from the recycle
    /// list if any, else making a new one. SetAsLastSibling puts a reused item at the end of its
    /// parent's children; nest items parked under m_IdleEagleParTran come back to m_ItemsPaTran
    /// here.
    /// </summary>
    private Transform GetNewItems()
    {
        Transform ThisItemTran = null;
        if (m_RecListItems.Count > 0)
        {
            ThisItemTran = m_RecListItems[m_RecListItems.Count - 1];
            m_RecListItems.RemoveAt(m_RecListItems.Count - 1);
            ThisItemTran.SetParent(m_ItemsPaTran);
            ThisItemTran.SetAsLastSibling();
        }
        else
        {
            GameObject NorObj = Instantiate(m_ItemsObj) as GameObject;
            ThisItemTran = NorObj.transform;
            ThisItemTran.SetParent(m_ItemsPaTran);
            // SetParent keeps the world scale by default, so the local scale is set back to 1
            // after parenting a new object.
            ThisItemTran.localScale = new Vector3(1f, 1f, 1f);
        }
        return ThisItemTran;
    }


    /// <summary>
    /// Picks a background sprite index: a roll below 94 gives an index from GetRanInt(0, 5), any
    /// other from GetRanInt(5, m_iRow); the result indexes m_BackSpr, which must be long enough for
    /// both ranges.
    /// </summary>
    private int GetBackRanInt()
    {
        int iRan = GlobalData.Instance.GetRanInt(0, m_iMaxRowNum);
        if (iRan < 94)
        {
            return GlobalData.Instance.GetRanInt(0, 5);
        }
        else
        {
            return GlobalData.Instance.GetRanInt(5, m_iRow);
        }
    }

    /// <summary>
    /// Shows a given clothes serial instead of a random one, which also makes ShowNewItems record
    /// its image in m_StretchClotheTran.
    /// </summary>
    private void DropClothesFromHero(int iGridID, int iClothesSerial, Vector3 localVec)
    {
        ShowNewItems(localVec, GridType.Clothes, iGridID, iClothesSerial, false);
    }


    /// <summary>
    /// Gets a pooled item, sets it up for the cell type and places it, then records it in
    /// m_ItemsMap under iGridID. The item must have a child named Real, or the method returns
    /// without placing it, and a child named Shadow, which is used without a null check.
    /// </summary>
    private void ShowNewItems(Vector3 localVec, GridType gridType, int iGridID, int SpecialSerial = 0, bool bClothesRan = true)
    {
        Transform ThisItemTran = GetNewItems();
        // The object is named after its grid key.
        ThisItemTran.name = iGridID.ToString();

        Transform RealTran = ThisItemTran.Find("Real");
        if (RealTran == null)
            return;
        Image Realimg = RealTran.GetComponent<Image>();
        Image Shadowimg = ThisItemTran.Find("Shadow").GetComponent<Image>();
        int ClothesSerial = 0;
        switch (gridType)
        {
            case GridType.Clothes:
                if (bClothesRan)
                {
                    ClothesSerial = GlobalData.Instance.GetRanClothesSerial();
                }
                else
                {
                    ClothesSerial = SpecialSerial;
                    // Only drops from a hero take this branch, so m_StretchClotheTran always
                    // points at the most recently dropped piece.
                    m_StretchClotheTran = RealTran;
                }

                // Written for both random and dropped clothes so the cell knows what a hero will
                // pick up.
                m_GridClothesMap[iGridID] = ClothesSerial;
                Sprite oriclo = GlobalData.Instance.GetClotheShowByID(ClothesSerial);
                Realimg.sprite = oriclo;
                // The image and its shadow are three times the sprite's rect: a 40 by 50 sprite
                // becomes 120 by 150.
                RealTran.GetComponent<RectTransform>().sizeDelta = new Vector2(oriclo.rect.width * 3, oriclo.rect.height * 3);
                Shadowimg.GetComponent<RectTransform>().sizeDelta = new Vector2(oriclo.rect.width * 3, oriclo.rect.height * 3);
                Shadowimg.sprite = oriclo;
                Shadowimg.gameObject.SetActive(true);
                break;
            case GridType.Pack:
                RealTran.GetComponent<RectTransform>().sizeDelta = new Vector2(270, 270);
                Realimg.sprite = m_PackSpr;
                Shadowimg.sprite = m_PackSpr;
                Shadowimg.gameObject.SetActive(true);
                break;
            case GridType.EagleNest:
                // Rolls below 50 show nest sprite 1, others sprite 0; the index is also appended
                // to m_NestOrderList and the nest is marked unused in m_EagleNestDic.
                int iNestRan = GlobalData.Instance.GetRanInt(0, m_iMaxRowNum);
                int tempNestIndex = 0;
                if (iNestRan < 50)
                {
                    tempNestIndex = 1;
                }
                RealTran.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 159);
                Realimg.sprite = m_NestList[tempNestIndex];
                m_EagleNestDic[iGridID] = true;
                m_NestOrderList.Add(tempNestIndex);
                // Nests are kept under m_IdleEagleParTran with no shadow, unlike clothes and
                // packs.
                ThisItemTran.SetParent(m_IdleEagleParTran);
                Shadowimg.gameObject.SetActive(false);
                break;

            default:
                break;
        }

        // Items are placed 135 below the cell's local position, the offset ShowGetCloEffect adds
        // back.
        ThisItemTran.localPosition = localVec - new Vector3(0f, 135f, 0f);
        ThisItemTran.gameObject.SetActive(true);
        // The Real image is stored, not the item root; RecycleItems reaches the root through its
        // parent.
        m_ItemsMap[iGridID] = Realimg;
    }

    /// <summary>
    /// Hides the item on a key and returns its root to the recycle list used by GetNewItems; does
    /// nothing if the key has no item, so it can be called for any cell.
    /// </summary>
    private void RecycleItems(int iOldIndex)
    {
        if (m_ItemsMap.ContainsKey(iOldIndex))
        {
            Transform ParTran = m_ItemsMap[iOldIndex].transform.parent;
            m_ItemsMap.Remove(iOldIndex);
            ParTran.gameObject.SetActive(false);
            m_RecListItems.Add(ParTran);
        }
    }

    /// <summary>
    /// Builds the first m_iLines rows, reusing grid transforms from m_RecGridList when it has any.
    /// Rows 0 to 3 are always empty; from row 4 on, each cell gets a random type and clothes, packs
    /// and nests get an item.
    /// </summary>
    private void GridInit()
    {
        Transform ThisGridTran = null;
        for (int i = 0; i < m_iLines; i++)
        {
            m_iCurSerial = i * m_iMaxRowNum;
            // m_isAlreadySix is first set inside row 4, so unless it was already true, the row
            // rolls for eagle and pack start with row 5, before that row's cells are typed.
            if (m_isAlreadySix)
            {
                RanEagPosLine(i);
                RanPack(i);
            }
            
            for (int a = 0; a < m_iRow; a++)
            {
                // Only new grid objects get a random background sprite here; reused ones keep the
                // sprite they had.
                if (m_RecGridList.Count < 1)
                {
                    GameObject NorObj = Instantiate(m_NorObj) as GameObject;
                    ThisGridTran = NorObj.transform;
                    ThisGridTran.SetParent(m_BackPaTran);
                    ThisGridTran.localScale = new Vector3(1f, 1f, 1f);
                    ThisGridTran.GetComponent<Image>().sprite = m_BackSpr[GetBackRanInt()];
                }
                else
                {
                    ThisGridTran = m_RecGridList[m_RecGridList.Count - 1];
                    m_RecGridList.RemoveAt(m_RecGridList.Count - 1);
                }
                // Cell position is m_StartX plus column times m_iNorWidth and m_StartY plus row
                // times m_iNorHeight, the same layout ShowUpperGrid uses for new rows.
                ThisGridTran.localPosition = new Vector3(m_StartX + a * m_iNorWidth, m_StartY + i * m_iNorHeight, 0f);
                ThisGridTran.gameObject.SetActive(true);
                m_GridMap[m_iCurSerial] = ThisGridTran;
                if (i < 4)
                {
                    m_GridTypeMap[m_iCurSerial] = GridType.Empty;
                }
                else
                {
                    m_isAlreadySix = true;
                    GridType type = GetCurTypeByRan(m_iCurSerial);
                    m_GridTypeMap[m_iCurSerial] = type;
                    if (type == GridType.Clothes || type == GridType.Pack || type == GridType.EagleNest)
                    {
                        ShowNewItems(ThisGridTran.localPosition, type, m_iCurSerial);
                    }
                }
                m_iCurSerial++;
            }
            // m_iCurSerial has already moved past the row, so the last column's key is passed, as
            // ShowUpperGrid does for its new row.
            CloudCreate(m_iCurSerial - 1);
        }
    }

}
