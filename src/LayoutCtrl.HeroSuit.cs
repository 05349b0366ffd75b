/*
 * Dresses and poses two layered characters: each has five clothing slots (indices 0 to 4), each
 * shown as an Image sprite and copied as a texture into _BlendTex1 to _BlendTex5 on that hero's
 * shadow object. For each slot, the worn item ID is the first element of a per-slot list such as
 * m_Hero0_0List, and sprites are looked up by ID through GlobalData.Instance.GetHeroSuitByID. When
 * a drag starts, a pose is chosen for each hero from the layout type and from which hero is being
 * controlled, and both heroes return to the Nor pose on release. A pose is drawn by adding a
 * per-pose offset from HeroAnimDelta to every worn ID. m_TempSpr is a scratch sprite shared by all
 * of these methods and is overwritten on every lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class LayoutCtrl : MonoBehaviour
{
    #region Hero Suit
    /// <summary>
    /// 改变人物动作
    /// </summary>
    void HeroStartToDrag(){//开始拖拽
        // Sets both heroes' poses from a fixed table: the controlled hero gets the climbing or
        // dragging pose and the other hero gets a first-step lean. In LeftBehind the poses are
        // LeftClimb and Left1.
        if(m_LayoutType == LayoutType.LeftBehind){//左后方
            // m_Hero0Ctrled picks which hero is active. The two branches are mirror images, so
            // whichever hero is not controlled always gets the passive pose.
            if (m_Hero0Ctrled)
            {//hero0操控 hero1 left1
                AnimHero0Suit(HeroEnum.LeftClimb);
                AnimHero1Suit(HeroEnum.Left1);
            }
            else {
                AnimHero0Suit(HeroEnum.Left1);
                AnimHero1Suit(HeroEnum.LeftClimb);
            }
        }
        else if (m_LayoutType == LayoutType.RightBehind)
        {//右后方左后方需要不同动作
            // In RightBehind the poses are RightDrag for the controlled hero and Right1 for the
            // other, so both heroes lean toward the same side.
            if (m_Hero0Ctrled)
            {//人物右偏
                AnimHero0Suit(HeroEnum.RightDrag);
                AnimHero1Suit(HeroEnum.Right1);
            }
            else {
                AnimHero0Suit(HeroEnum.Right1);
                AnimHero1Suit(HeroEnum.RightDrag);
            }
        }
        else
        {
            // This covers every layout that is neither LeftBehind nor RightBehind. Here the sides
            // are mixed: the controlled hero gets RightDrag and the other gets Left1.
            if (m_Hero0Ctrled)
            {
                AnimHero0Suit(HeroEnum.RightDrag);
                AnimHero1Suit(HeroEnum.Left1);
            }
            else {
                AnimHero0Suit(HeroEnum.Left1);
                AnimHero1Suit(HeroEnum.RightDrag);
            }
        }
    }
    /// <summary>
    /// Runs when the drag is released. Both heroes go back to the Nor sprites only while
    /// m_StartToExc is false; once it is true, the drag poses stay as they are.
    /// </summary>
    void RevertStartToClimb(){//若松开拖拽则
        if (!m_StartToExc) {
            // Nor uses each worn ID with no offset, so this redraws the standing look from the
            // current lists.
            AnimHero0Suit(HeroEnum.Nor);
            AnimHero1Suit(HeroEnum.Nor);
        }
    }
    /// <summary>
    /// 改变hero0动作	
    /// </summary>
    void ChangeHero0Suit(SuitSerial suit){//id 上衣 裤子 头饰 内衣 内裤
        // Refreshes a single clothing slot of hero0. The slot mapping is Shangyi to index 0 and
        // _BlendTex1, Kuzi to 1 and _BlendTex2, Toushi to 2 and _BlendTex3, Neiyi to 3 and
        // _BlendTex4, and Neiku to 4 and _BlendTex5. Only element 0 of each list is read, so any
        // later entries have no effect here. The sprite set is the unposed one, which matches the
        // Nor pose, not whatever pose is currently shown.
        switch (suit)
	    {
            case SuitSerial.Shangyi:
                // A non-empty list shows the item. An empty list hides the slot's Image and puts
                // m_TransTexture into the shadow slot, so the shadow stops using the removed
                // garment's texture.
                if (m_Hero0_0List.Count > 0) {
                    // The fetched sprite goes to both the Image and the shadow texture. This keeps
                    // the visible layer and its shadow layer on the same item.
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_0List[0]);
                    m_Hero0Suit[0].sprite = m_TempSpr;
                    m_Hero0Suit[0].gameObject.SetActive(true);
                    m_Hero0Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                else
                { m_Hero0Suit[0].gameObject.SetActive(false); m_Hero0Shadow.SetTexture("_BlendTex1", m_TransTexture); }
                break;
            case SuitSerial.Kuzi:
                // Same pattern as the Shangyi case, for index 1 and _BlendTex2.
                if (m_Hero0_1List.Count > 0) 
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_1List[0]);
                    m_Hero0Suit[1].sprite = m_TempSpr;
                    m_Hero0Suit[1].gameObject.SetActive(true);
                    m_Hero0Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                } 
                else
                { m_Hero0Suit[1].gameObject.SetActive(false); m_Hero0Shadow.SetTexture("_BlendTex2", m_TransTexture); }
                break;
            case SuitSerial.Toushi:
                // Same pattern for index 2 and _BlendTex3.
                if (m_Hero0_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_2List[0]);
                    m_Hero0Suit[2].sprite = m_TempSpr;
                    m_Hero0Suit[2].gameObject.SetActive(true);
                    m_Hero0Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                } 
                else
                { m_Hero0Suit[2].gameObject.SetActive(false); m_Hero0Shadow.SetTexture("_BlendTex3", m_TransTexture); }
                break;
            case SuitSerial.Neiyi:
                // Same pattern for index 3 and _BlendTex4.
                if (m_Hero0_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_3List[0]);
                    m_Hero0Suit[3].sprite = m_TempSpr;
                    m_Hero0Suit[3].gameObject.SetActive(true);
                    m_Hero0Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                else
                { m_Hero0Suit[3].gameObject.SetActive(false); m_Hero0Shadow.SetTexture("_BlendTex4", m_TransTexture); }
                break;
            case SuitSerial.Neiku:
                // Same pattern for index 4 and _BlendTex5. Any SuitSerial value without a case
                // changes nothing.
                if (m_Hero0_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_4List[0]);
                    m_Hero0Suit[4].sprite = m_TempSpr;
                    m_Hero0Suit[4].gameObject.SetActive(true);
                    m_Hero0Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                else
                { m_Hero0Suit[4].gameObject.SetActive(false); m_Hero0Shadow.SetTexture("_BlendTex5", m_TransTexture); }
                break;
	    }
    }
    /// <summary>
    /// Hero1's copy of ChangeHero0Suit. The slot, texture name and empty-list rules are identical,
    /// but it reads the m_Hero1_*List lists and writes m_Hero1Suit and m_Hero1Shadow. Any change to
    /// the slot mapping has to be made in both methods.
    /// </summary>
    void ChangeHero1Suit(SuitSerial suit)
    {//id 上衣 裤子 头饰 内衣 内裤
        // Only the first ID of the chosen slot's list is used. An empty list hides that layer and
        // clears its shadow slot with m_TransTexture.
        switch (suit)
        {
            case SuitSerial.Shangyi:
                if (m_Hero1_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_0List[0]);
                    m_Hero1Suit[0].sprite = m_TempSpr;
                    m_Hero1Suit[0].gameObject.SetActive(true);
                    m_Hero1Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                else
                { m_Hero1Suit[0].gameObject.SetActive(false); m_Hero1Shadow.SetTexture("_BlendTex1", m_TransTexture); }
                break;
            case SuitSerial.Kuzi:
                if (m_Hero1_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_1List[0]);
                    m_Hero1Suit[1].sprite = m_TempSpr;
                    m_Hero1Suit[1].gameObject.SetActive(true);
                    m_Hero1Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                else
                { m_Hero1Suit[1].gameObject.SetActive(false); m_Hero1Shadow.SetTexture("_BlendTex2", m_TransTexture); }
                break;
            case SuitSerial.Toushi:
                if (m_Hero1_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_2List[0]);
                    m_Hero1Suit[2].sprite = m_TempSpr;
                    m_Hero1Suit[2].gameObject.SetActive(true);
                    m_Hero1Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                else
                { m_Hero1Suit[2].gameObject.SetActive(false); m_Hero1Shadow.SetTexture("_BlendTex3", m_TransTexture); }
                break;
            case SuitSerial.Neiyi:
                if (m_Hero1_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_3List[0]);
                    m_Hero1Suit[3].sprite = m_TempSpr;
                    m_Hero1Suit[3].gameObject.SetActive(true);
                    m_Hero1Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                else
                { m_Hero1Suit[3].gameObject.SetActive(false); m_Hero1Shadow.SetTexture("_BlendTex4", m_TransTexture); }
                break;
            case SuitSerial.Neiku:
                if (m_Hero1_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_4List[0]);
                    m_Hero1Suit[4].sprite = m_TempSpr;
                    m_Hero1Suit[4].gameObject.SetActive(true);
                    m_Hero1Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                else
                { m_Hero1Suit[4].gameObject.SetActive(false); m_Hero1Shadow.SetTexture("_BlendTex5", m_TransTexture); }
                break;
        }
    }

    /*      Hero0       来自滑动的操控         */
    /// <summary>
    /// 设置hero0动画
    /// </summary>
    void AnimHero0Suit(HeroEnum HeroSerial) {
        // Redraws all five of hero0's clothing layers in the requested pose, then replaces the
        // base body sprite. Each case reads the same five lists and differs only in the
        // HeroAnimDelta index added to the IDs. Slots with an empty list are skipped entirely:
        // their sprite, shadow texture and visibility stay as last set, typically hidden by
        // ChangeHero0Suit.
        switch (HeroSerial) {
            case HeroEnum.Nor:
                // Nor adds no offset, so the sprite drawn is the item's own ID.
                if (m_Hero0_0List.Count > 0)
                {
                    // The ID is looked up twice, once into m_TempSpr for the shadow texture and
                    // once for the Image. Both calls take the same ID, so the two layers stay
                    // matched.
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_0List[0]);
                    m_Hero0Suit[0].sprite = GlobalData.Instance.GetHeroSuitByID(m_Hero0_0List[0]);
                    m_Hero0Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero0_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_1List[0]);
                    m_Hero0Suit[1].sprite = GlobalData.Instance.GetHeroSuitByID(m_Hero0_1List[0]);
                    m_Hero0Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero0_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_2List[0]);
                    m_Hero0Suit[2].sprite = GlobalData.Instance.GetHeroSuitByID(m_Hero0_2List[0]);
                    m_Hero0Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero0_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_3List[0]);
                    m_Hero0Suit[3].sprite = GlobalData.Instance.GetHeroSuitByID(m_Hero0_3List[0]);
                    m_Hero0Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero0_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_4List[0]);
                    m_Hero0Suit[4].sprite = GlobalData.Instance.GetHeroSuitByID(m_Hero0_4List[0]);
                    m_Hero0Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
                
            case HeroEnum.Left1:
                // Left1 adds HeroAnimDelta[1] to every worn ID. For example, with a worn ID of
                // 1000 and an offset of 10, the posed sprite is ID 1010. This only works if the
                // sprite table has an entry at each ID plus each offset.
                if (m_Hero0_0List.Count > 0)
                {
                    // Shown here for slot 0; the other four slots follow the same steps with their
                    // own list, Image index and _BlendTex number.
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_0List[0] + HeroAnimDelta[1]);
                    m_Hero0Suit[0].sprite = GlobalData.Instance.GetHeroSuitByID(m_Hero0_0List[0] + HeroAnimDelta[1]);
                    m_Hero0Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero0_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_1List[0] + HeroAnimDelta[1]);
                    m_Hero0Suit[1].sprite = GlobalData.Instance.GetHeroSuitByID(m_Hero0_1List[0] + HeroAnimDelta[1]);
                    m_Hero0Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero0_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_2List[0] + HeroAnimDelta[1]);
                    m_Hero0Suit[2].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero0_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_3List[0] + HeroAnimDelta[1]);
                    m_Hero0Suit[3].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero0_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_4List[0] + HeroAnimDelta[1]);
                    m_Hero0Suit[4].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            // Left2 uses HeroAnimDelta[2] in the same way for all five slots.
            case HeroEnum.Left2:
                if (m_Hero0_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_0List[0] + HeroAnimDelta[2]);
                    m_Hero0Suit[0].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero0_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_1List[0] + HeroAnimDelta[2]);
                    m_Hero0Suit[1].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero0_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_2List[0] + HeroAnimDelta[2]);
                    m_Hero0Suit[2].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero0_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_3List[0] + HeroAnimDelta[2]);
                    m_Hero0Suit[3].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero0_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_4List[0] + HeroAnimDelta[2]);
                    m_Hero0Suit[4].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            // Left3 uses HeroAnimDelta[3].
            case HeroEnum.Left3:
                if (m_Hero0_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_0List[0] + HeroAnimDelta[3]);
                    m_Hero0Suit[0].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero0_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_1List[0] + HeroAnimDelta[3]);
                    m_Hero0Suit[1].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero0_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_2List[0] + HeroAnimDelta[3]);
                    m_Hero0Suit[2].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero0_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_3List[0] + HeroAnimDelta[3]);
                    m_Hero0Suit[3].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero0_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_4List[0] + HeroAnimDelta[3]);
                    m_Hero0Suit[4].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            // LeftClimb uses HeroAnimDelta[4]. This is the pose HeroStartToDrag gives the
            // controlled hero in the LeftBehind layout.
            case HeroEnum.LeftClimb:
                if (m_Hero0_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_0List[0] + HeroAnimDelta[4]);
                    m_Hero0Suit[0].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero0_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_1List[0] + HeroAnimDelta[4]);
                    m_Hero0Suit[1].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero0_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_2List[0] + HeroAnimDelta[4]);
                    m_Hero0Suit[2].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero0_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_3List[0] + HeroAnimDelta[4]);
                    m_Hero0Suit[3].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero0_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_4List[0] + HeroAnimDelta[4]);
                    m_Hero0Suit[4].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            // Right1 uses HeroAnimDelta[5]. This is the pose given to the uncontrolled hero in the
            // RightBehind layout.
            case HeroEnum.Right1:
                if (m_Hero0_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_0List[0] + HeroAnimDelta[5]);
                    m_Hero0Suit[0].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero0_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_1List[0] + HeroAnimDelta[5]);
                    m_Hero0Suit[1].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero0_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_2List[0] + HeroAnimDelta[5]);
                    m_Hero0Suit[2].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero0_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_3List[0] + HeroAnimDelta[5]);
                    m_Hero0Suit[3].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero0_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_4List[0] + HeroAnimDelta[5]);
                    m_Hero0Suit[4].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            // Right2 uses HeroAnimDelta[6].
            case HeroEnum.Right2:
                if (m_Hero0_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_0List[0] + HeroAnimDelta[6]);
                    m_Hero0Suit[0].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero0_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_1List[0] + HeroAnimDelta[6]);
                    m_Hero0Suit[1].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero0_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_2List[0] + HeroAnimDelta[6]);
                    m_Hero0Suit[2].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero0_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_3List[0] + HeroAnimDelta[6]);
                    m_Hero0Suit[3].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero0_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_4List[0] + HeroAnimDelta[6]);
                    m_Hero0Suit[4].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            // Right3 uses HeroAnimDelta[7].
            case HeroEnum.Right3:
                if (m_Hero0_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_0List[0] + HeroAnimDelta[7]);
                    m_Hero0Suit[0].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero0_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_1List[0] + HeroAnimDelta[7]);
                    m_Hero0Suit[1].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero0_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_2List[0] + HeroAnimDelta[7]);
                    m_Hero0Suit[2].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero0_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_3List[0] + HeroAnimDelta[7]);
                    m_Hero0Suit[3].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero0_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_4List[0] + HeroAnimDelta[7]);
                    m_Hero0Suit[4].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            // RightDrag uses HeroAnimDelta[8]. HeroStartToDrag gives this pose to the controlled
            // hero in every layout except LeftBehind.
            case HeroEnum.RightDrag:
                if (m_Hero0_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_0List[0] + HeroAnimDelta[8]);
                    m_Hero0Suit[0].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero0_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_1List[0] + HeroAnimDelta[8]);
                    m_Hero0Suit[1].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero0_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_2List[0] + HeroAnimDelta[8]);
                    m_Hero0Suit[2].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero0_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_3List[0] + HeroAnimDelta[8]);
                    m_Hero0Suit[3].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero0_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero0_4List[0] + HeroAnimDelta[8]);
                    m_Hero0Suit[4].sprite = m_TempSpr;
                    m_Hero0Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
        }
        // Runs after the switch for every pose value, including any value that has no case. It
        // indexes m_Hero0SprMap by the enum's integer value, so the map needs one entry for every
        // HeroEnum value in declaration order.
        m_TempSpr = m_Hero0SprMap[(int)HeroSerial];
        // The body sprite's texture goes into the shadow object's _Hero slot, alongside the
        // clothing textures set above, so the shadow follows the same pose.
        m_Hero0Shadow.SetTexture("_Hero", m_TempSpr.texture);
        // The visible body Image is set last, from the same sprite used for the shadow.
        m_Hero0Img.sprite = m_TempSpr;
    }
    #endregion
}
