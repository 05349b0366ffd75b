/*
 * Moves the two heroes across a grid of cells, swaps their places, and hands control from one hero
 * to the other. Each hero's cell is an index (m_iHero0Serial / m_iHero1Serial) into m_GridMap, and
 * its column is that index modulo m_iMaxRowNum. HeroJump and ExchangePos strip clothes at the
 * departure cell, update the indices, disable the moving heroes' colliders, set m_HeroMoving,
 * queue Bezier flights on m_BezierCtrl, and raise the hero parent above the idle eagle parent.
 * ChangeAnotherHero's third step re-enables the colliders, flips m_Hero0Ctrled, sets m_LayoutType
 * from m_Left, and lowers the heroes again. m_LayoutType decides the index offsets, the curve
 * types and the poses in every method here.
 */
using UnityEngine;
/// <summary>
/// Pose values passed to AnimHero0Suit and AnimHero1Suit; this file uses Nor, Left2, Left3, Right2
/// and Right3.
/// </summary>
public enum HeroEnum{
	Nor,
	Left1,
	Left2,
	Left3,
	LeftClimb,
	Right1,
	Right2,
	Right3,
	RightDrag
}

/// <summary>
/// This file never reads a GridType value; DropClothesBeforeMove only tests whether a hero's index
/// is a key of m_GridTypeMap.
/// </summary>
public enum GridType{
	Empty,
	Clothes,
	Pack,
	EagleNest
}

/// <summary>
/// The explicit 0 makes the members run 0 to 4 in declaration order.
/// </summary>
public enum SuitSerial{
	Shangyi = 0,
	Kuzi,
	Toushi,
	Neiyi,
	Neiku
}

public enum EagleState{
	Whole,
	HalfNake,
	Naked,
	Fall
}

/// <summary>
/// Selects the jump offsets, curve types and poses used below; HeroJump treats LeftBehind like
/// whole, and ChangeAnotherHero groups it with whole and MidBehind.
/// </summary>
public enum LayoutType{
	whole = 0,
	MidBehind = 1,
	RightBehind,
	LeftBehind,
}
/// <summary>
/// 布局控制脚本
/// </summary>
public partial class LayoutCtrl : MonoBehaviour {
	/// <summary>
	/// Steps the hero that is not under control through a hand-over: iSerial 1 and 2 each play a
	/// sound and set a pose, and 3 finishes by passing control to that hero. Only step 3 changes
	/// state. The layout it ends in depends only on m_Left, which the last HeroJump stored:
	/// RightBehind when it was true, LeftBehind otherwise.
	/// </summary>
	public void ChangeAnotherHero(int iSerial){
		// Values outside 1 to 3 do nothing, and any layout that reaches neither inner branch also
		// falls through without effect.
		if(iSerial < 1 || iSerial > 3){
			return;
		}
        if (m_Left)
        {
            // Three layouts share the left-facing poses here; only RightBehind uses the
            // right-facing ones.
            if (m_LayoutType == LayoutType.whole || m_LayoutType == LayoutType.MidBehind || m_LayoutType == LayoutType.LeftBehind)
            {
                // The hero animated is the one not currently controlled: hero1 when hero0 is
                // controlled, and hero0 otherwise.
                if (m_Hero0Ctrled)
                {
                    if (iSerial == 1)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Slash);
                        AnimHero1Suit(HeroEnum.Left2);
                        return;
                    }
                    if (iSerial == 2)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Liu);
                        AnimHero1Suit(HeroEnum.Left3);
                        return;
                    }
                    if (iSerial == 3)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Pia);
                        AnimHero1Suit(HeroEnum.Nor);
                        // Putting this hero last among its siblings orders it after the other hero
                        // in the hierarchy, before control passes to it.
                        m_Hero1Tran.SetAsLastSibling();
                        // true is passed when hero0 held control and hero1 is taking it over; the
                        // mirrored branch passes false.
                        GetClothesAfterMove(true);
                        // Control flips, so the next HeroJump or ExchangePos moves the hero that
                        // was just animated.
                        m_Hero0Ctrled = false;
                        // Both colliders were turned off by HeroJump or ExchangePos while the
                        // heroes were in flight; they only come back here.
                        m_Hero1Col.enabled = true;
                        m_Hero0Col.enabled = true;
                        m_HeroMoving = false;
                        // Even when starting from whole or MidBehind, finishing with m_Left true
                        // always leaves the layout at RightBehind.
                        m_LayoutType = LayoutType.RightBehind;
                        // The Huicheng marker for the hero that just lost control is placed on
                        // that hero's current grid cell, which HeroJump already advanced.
                        m_Huicheng0Tran.localPosition = m_GridMap[m_iHero0Serial].localPosition;
                        m_Huicheng0Tran.gameObject.SetActive(true);
                        // This reverses the order that HeroJump and ExchangePos set, so the idle
                        // eagle parent goes back to the upper index and the heroes to the lower.
                        m_IdleEagleParTran.SetSiblingIndex(m_iUpperIndex);
                        m_HeroParentTran.SetSiblingIndex(m_iLowerIndex);
                        return;
                    }
                }
                else
                {
                    if (iSerial == 1)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Slash);
                        AnimHero0Suit(HeroEnum.Left2);
                        return;
                    }
                    if (iSerial == 2)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Liu);
                        AnimHero0Suit(HeroEnum.Left3);
                        return;
                    }
                    if (iSerial == 3)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Pia);
                        AnimHero0Suit(HeroEnum.Nor);
                        m_Hero0Tran.SetAsLastSibling();
                        GetClothesAfterMove(false);
                        m_Hero0Ctrled = true;
                        m_Hero1Col.enabled = true;
                        m_Hero0Col.enabled = true;
                        m_Huicheng1Tran.localPosition = m_GridMap[m_iHero1Serial].localPosition;
                        m_Huicheng1Tran.gameObject.SetActive(true);
                        m_HeroMoving = false;
                        m_LayoutType = LayoutType.RightBehind;
                        m_IdleEagleParTran.SetSiblingIndex(m_iUpperIndex);
                        m_HeroParentTran.SetSiblingIndex(m_iLowerIndex);
                        return;
                    }
                }
            }
            else if (m_LayoutType == LayoutType.RightBehind)
            {
                // In RightBehind the same three steps use Right2 and Right3 instead of the left
                // poses.
                if (m_Hero0Ctrled)
                {
                    if (iSerial == 1)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Slash);
                        AnimHero1Suit(HeroEnum.Right2);
                        return;
                    }
                    if (iSerial == 2)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Liu);
                        AnimHero1Suit(HeroEnum.Right3);
                        return;
                    }
                    if (iSerial == 3)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Pia);
                        AnimHero1Suit(HeroEnum.Nor);
                        m_Hero1Tran.SetAsLastSibling();
                        GetClothesAfterMove(true);
                        m_Hero0Ctrled = false;
                        m_Hero1Col.enabled = true;
                        m_Hero0Col.enabled = true;
                        m_HeroMoving = false;
                        m_LayoutType = LayoutType.RightBehind;
                        m_Huicheng0Tran.localPosition = m_GridMap[m_iHero0Serial].localPosition;
                        m_Huicheng0Tran.gameObject.SetActive(true);
                        m_IdleEagleParTran.SetSiblingIndex(m_iUpperIndex);
                        m_HeroParentTran.SetSiblingIndex(m_iLowerIndex);
                        return;
                    }
                }
                else
                {
                    if (iSerial == 1)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Slash);
                        AnimHero0Suit(HeroEnum.Right2);
                        return;
                    }
                    if (iSerial == 2)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Liu);
                        AnimHero0Suit(HeroEnum.Right3);
                        return;
                    }
                    if (iSerial == 3)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Pia);
                        AnimHero0Suit(HeroEnum.Nor);
                        m_Hero0Tran.SetAsLastSibling();
                        GetClothesAfterMove(false);
                        m_Hero0Ctrled = true;
                        m_Hero1Col.enabled = true;
                        m_Hero0Col.enabled = true;
                        m_HeroMoving = false;
                        m_LayoutType = LayoutType.RightBehind;
                        m_Huicheng1Tran.localPosition = m_GridMap[m_iHero1Serial].localPosition;
                        m_Huicheng1Tran.gameObject.SetActive(true);
                        m_IdleEagleParTran.SetSiblingIndex(m_iUpperIndex);
                        m_HeroParentTran.SetSiblingIndex(m_iLowerIndex);
                        return;
                    }
                }
            }
        }
        else
        {
            // When m_Left is false, the branches match the m_Left branch except for the layout they
            // end in. LeftBehind takes the default layout's poses.
            if (m_LayoutType == LayoutType.whole || m_LayoutType == LayoutType.MidBehind || m_LayoutType == LayoutType.LeftBehind)
            {
                if (m_Hero0Ctrled)
                {
                    if (iSerial == 1)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Slash);
                        AnimHero1Suit(HeroEnum.Left2);
                        return;
                    }
                    if (iSerial == 2)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Liu);
                        AnimHero1Suit(HeroEnum.Left3);
                        return;
                    }
                    if (iSerial == 3)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Pia);
                        AnimHero1Suit(HeroEnum.Nor);
                        m_Hero1Tran.SetAsLastSibling();
                        GetClothesAfterMove(true);
                        m_Hero0Ctrled = false;
                        m_Hero1Col.enabled = true;
                        m_Hero0Col.enabled = true;
                        m_HeroMoving = false;
                        // When m_Left is false, step 3 always ends in LeftBehind.
                        m_LayoutType = LayoutType.LeftBehind;
                        m_Huicheng0Tran.localPosition = m_GridMap[m_iHero0Serial].localPosition;
                        m_Huicheng0Tran.gameObject.SetActive(true);
                        m_IdleEagleParTran.SetSiblingIndex(m_iUpperIndex);
                        m_HeroParentTran.SetSiblingIndex(m_iLowerIndex);
                        return;
                    }
                }
                else
                {
                    if (iSerial == 1)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Slash);
                        AnimHero0Suit(HeroEnum.Left2);
                        return;
                    }
                    if (iSerial == 2)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Liu);
                        AnimHero0Suit(HeroEnum.Left3);
                        return;
                    }
                    if (iSerial == 3)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Pia);
                        AnimHero0Suit(HeroEnum.Nor);
                        m_Hero0Tran.SetAsLastSibling();
                        GetClothesAfterMove(false);
                        m_Hero0Ctrled = true;
                        m_Hero1Col.enabled = true;
                        m_Hero0Col.enabled = true;
                        m_HeroMoving = false;
                        m_LayoutType = LayoutType.LeftBehind;
                        m_Huicheng1Tran.localPosition = m_GridMap[m_iHero1Serial].localPosition;
                        m_Huicheng1Tran.gameObject.SetActive(true);
                        m_IdleEagleParTran.SetSiblingIndex(m_iUpperIndex);
                        m_HeroParentTran.SetSiblingIndex(m_iLowerIndex);
                        return;
                    }
                }
            }
            else if (m_LayoutType == LayoutType.RightBehind)
            {
                if (m_Hero0Ctrled)
                {
                    if (iSerial == 1)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Slash);
                        AnimHero1Suit(HeroEnum.Right2);
                        return;
                    }
                    if (iSerial == 2)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Liu);
                        AnimHero1Suit(HeroEnum.Right3);
                        return;
                    }
                    if (iSerial == 3)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Pia);
                        AnimHero1Suit(HeroEnum.Nor);
                        m_Hero1Tran.SetAsLastSibling();
                        GetClothesAfterMove(true);
                        m_Hero0Ctrled = false;
                        m_Hero1Col.enabled = true;
                        m_Hero0Col.enabled = true;
                        m_HeroMoving = false;
                        m_LayoutType = LayoutType.LeftBehind;
                        m_Huicheng0Tran.localPosition = m_GridMap[m_iHero0Serial].localPosition;
                        m_Huicheng0Tran.gameObject.SetActive(true);
                        m_IdleEagleParTran.SetSiblingIndex(m_iUpperIndex);
                        m_HeroParentTran.SetSiblingIndex(m_iLowerIndex);
                        return;
                    }
                }
                else
                {
                    if (iSerial == 1)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Slash);
                        AnimHero0Suit(HeroEnum.Right2);
                        return;
                    }
                    if (iSerial == 2)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Liu);
                        AnimHero0Suit(HeroEnum.Right3);
                        return;
                    }
                    if (iSerial == 3)
                    {
                        m_AudioMgr.PlayDynamicAudioByName(MusicType.Pia);
                        AnimHero0Suit(HeroEnum.Nor);
                        m_Hero0Tran.SetAsLastSibling();
                        GetClothesAfterMove(false);
                        m_Hero0Ctrled = true;
                        m_Hero1Col.enabled = true;
                        m_Hero0Col.enabled = true;
                        m_HeroMoving = false;
                        m_LayoutType = LayoutType.LeftBehind;
                        m_Huicheng1Tran.localPosition = m_GridMap[m_iHero1Serial].localPosition;
                        m_Huicheng1Tran.gameObject.SetActive(true);
                        m_IdleEagleParTran.SetSiblingIndex(m_iUpperIndex);
                        m_HeroParentTran.SetSiblingIndex(m_iLowerIndex);
                        return;
                    }
                }
            }
        }
    }
	/// <summary>
	/// Starts a jump of the controlled hero two rows ahead, leaning left or right. The offset, the
	/// curve, the horizontal speed and the border check all depend on m_LayoutType. A jump that
	/// fails its check only shows the BorderAlert tip and changes nothing except m_Left.
	/// </summary>
	private void HeroJump(bool bLeft){
		// m_Left is stored before any border check, so it is updated even when the jump is
		// refused.
		m_Left = bLeft;
		if(bLeft){
			//左遍移动
			if(m_LayoutType == LayoutType.whole || m_LayoutType == LayoutType.LeftBehind){
				if(m_Hero0Ctrled){//controlling hero0
					// In whole or LeftBehind a left jump adds 2 * m_iMaxRowNum; with m_iMaxRowNum
					// = 5 a hero at index 7 lands on 17, keeping column 2.
					if(m_iHero0Serial%m_iMaxRowNum >= 0){
						// This branch and every branch except MidBehind count one clothes drop for
						// the hero that moves.
						Hero0DropClothes++;
						m_CameMovSuc = false;
						m_HeroMoving = true;
						m_fMovingSpeedX = 0;
						// Clothes are dropped before the index changes, so DropClothesBeforeMove
						// checks the departure cell, not the landing cell.
						DropClothesBeforeMove(true);
						m_iHero0Serial += 2 * m_iMaxRowNum;
						AnimHero0Suit(HeroEnum.Nor);
						// The collider stays off until ChangeAnotherHero's third step turns it
						// back on.
						m_Hero0Col.enabled = false;
						// The flight runs from the hero's current local position to the landing
						// cell's local position, with the hero's shadow passed along with it.
						m_BezierCtrl.AddTaskToBezier(m_Hero0Tran, m_Hero0Tran.localPosition, m_GridMap[m_iHero0Serial].localPosition, BezierEnum.ClockStraight, m_Shadow0Tran);
					}else{
						// Returning here skips the sibling reorder at the end, so the draw order
						// also stays as it was.
						ShowTip("BorderAlert");
						return;
					}
				}else{//uncontrol hero0
					if(m_iHero1Serial%m_iMaxRowNum >= 0){
						Hero1DropClothes++;
						m_CameMovSuc = false;
						m_HeroMoving = true;
						m_fMovingSpeedX = 0;
						DropClothesBeforeMove(false);
						m_iHero1Serial += 2 * m_iMaxRowNum;
						AnimHero1Suit(HeroEnum.Nor);
						m_Hero1Col.enabled = false;
						m_BezierCtrl.AddTaskToBezier(m_Hero1Tran, m_Hero1Tran.localPosition, m_GridMap[m_iHero1Serial].localPosition, BezierEnum.ClockStraight, m_Shadow1Tran);
					}else{
						ShowTip("BorderAlert");
						return;
					}
				}
			}else if(m_LayoutType == LayoutType.RightBehind){
				//右背在中
				if(m_Hero0Ctrled){//controlling hero0
					// In RightBehind the check reads the other hero's column. The jump adds 2 *
					// m_iMaxRowNum - 2; with m_iMaxRowNum = 5, index 7 becomes 15, which is column
					// 0 instead of column 2.
					if(m_iHero1Serial%m_iMaxRowNum > 0){
						Hero0DropClothes++;
						// The horizontal speed is set to +m_fMovingSpeedXCon only while this
						// object is still left of m_fLeftLimit; otherwise it is 0.
						if(CanMoveLeft()){
							m_fMovingSpeedX = m_fMovingSpeedXCon;
						}else{
							m_fMovingSpeedX = 0;
						}
						m_CameMovSuc = false;
						m_HeroMoving = true;
						DropClothesBeforeMove(true);
						m_iHero0Serial += 2 * m_iMaxRowNum - 2;
						AnimHero0Suit(HeroEnum.Nor);
						m_Hero0Col.enabled = false;
						m_BezierCtrl.AddTaskToBezier(m_Hero0Tran, m_Hero0Tran.localPosition, m_GridMap[m_iHero0Serial].localPosition, BezierEnum.UnCloSlash, m_Shadow0Tran);
					}else{
						ShowTip("BorderAlert");
						return;
					}
				}else{//uncontrol hero0
					if(m_iHero0Serial%m_iMaxRowNum > 0){
						Hero1DropClothes++;
						if(CanMoveLeft()){
							m_fMovingSpeedX = m_fMovingSpeedXCon;
						}else{
							m_fMovingSpeedX = 0f;
						}
						m_CameMovSuc = false;
						m_HeroMoving = true;
						DropClothesBeforeMove(false);
						m_iHero1Serial += 2 * m_iMaxRowNum - 2;
						AnimHero1Suit(HeroEnum.Nor);
						m_Hero1Col.enabled = false;
						m_BezierCtrl.AddTaskToBezier(m_Hero1Tran, m_Hero1Tran.localPosition, m_GridMap[m_iHero1Serial].localPosition, BezierEnum.UnCloSlash, m_Shadow1Tran);
					}else{
						ShowTip("BorderAlert");
						return;
					}
				}
			}else{
				//MidBehind; LeftBehind takes the whole layout's branch above
				if(m_Hero0Ctrled){//controlling hero0
					// The MidBehind offset is 2 * m_iMaxRowNum - 1, so index 7 becomes 16 when
					// m_iMaxRowNum = 5. No drop counter is incremented in this branch, and the
					// horizontal speed is always 0.
					if(m_iHero1Serial%m_iMaxRowNum > 0){
						m_CameMovSuc = false;
						m_HeroMoving = true;
						m_fMovingSpeedX = 0;
						DropClothesBeforeMove(true);
						m_iHero0Serial += 2 * m_iMaxRowNum - 1;
						AnimHero0Suit(HeroEnum.Nor);
						m_Hero0Col.enabled = false;
						m_BezierCtrl.AddTaskToBezier(m_Hero0Tran, m_Hero0Tran.localPosition, m_GridMap[m_iHero0Serial].localPosition, BezierEnum.UnCloSlash, m_Shadow0Tran);
					}else{
						ShowTip("BorderAlert");
						return;
					}
				}else{//uncontrol hero0
					if(m_iHero0Serial%m_iMaxRowNum > 0){
						m_CameMovSuc = false;
						m_HeroMoving = true;
						m_fMovingSpeedX = 0;
						DropClothesBeforeMove(false);
						m_iHero1Serial += 2 * m_iMaxRowNum - 1;
						AnimHero1Suit(HeroEnum.Nor);
						m_Hero1Col.enabled = false;
						m_BezierCtrl.AddTaskToBezier(m_Hero1Tran, m_Hero1Tran.localPosition, m_GridMap[m_iHero1Serial].localPosition, BezierEnum.UnCloSlash, m_Shadow1Tran);
					}else{
						ShowTip("BorderAlert");
						return;
					}
				}
			}
		}else{
			//右遍移动
			if(m_LayoutType == LayoutType.whole || m_LayoutType == LayoutType.LeftBehind){
				if(m_Hero0Ctrled){
					// A right jump in whole or LeftBehind needs the checked column + 1 to be below
					// m_iRow. With m_iRow = 4, column 3 gives 4 < 4, which is false, so the jump
					// is refused. Otherwise the jump adds 2 * m_iMaxRowNum + 2, taking index 7 to
					// 19 when m_iMaxRowNum = 5.
					if(m_iHero1Serial%m_iMaxRowNum + 1 < m_iRow){
						Hero0DropClothes++;
						// Right jumps use the negative speed, and only while this object's x is
						// still greater than m_fRightLimit.
						if(CanMoveRight()){
							m_fMovingSpeedX = -m_fMovingSpeedXCon;
						}else{
							m_fMovingSpeedX = 0;
						}
						m_CameMovSuc = false;
						m_HeroMoving = true;
						DropClothesBeforeMove(true);
						m_iHero0Serial += 2 * m_iMaxRowNum + 2;
						AnimHero0Suit(HeroEnum.Nor);
						m_Hero0Col.enabled = false;
						m_BezierCtrl.AddTaskToBezier(m_Hero0Tran, m_Hero0Tran.localPosition, m_GridMap[m_iHero0Serial].localPosition, BezierEnum.ClockSlash, m_Shadow0Tran);
					}else{
						ShowTip("BorderAlert");
						return;
					}
				}else{
					if(m_iHero0Serial%m_iMaxRowNum + 1 < m_iRow){
						Hero1DropClothes++;
						if(CanMoveRight()){
							m_fMovingSpeedX = -m_fMovingSpeedXCon;
						}else{
							m_fMovingSpeedX = 0;
						}
						m_CameMovSuc = false;
						m_HeroMoving = true;
						DropClothesBeforeMove(false);
						m_iHero1Serial += 2 * m_iMaxRowNum + 2;
						AnimHero1Suit(HeroEnum.Nor);
						m_Hero1Col.enabled = false;
						m_BezierCtrl.AddTaskToBezier(m_Hero1Tran, m_Hero1Tran.localPosition, m_GridMap[m_iHero1Serial].localPosition, BezierEnum.ClockSlash, m_Shadow1Tran);
					}else{
						ShowTip("BorderAlert");
						return;
					}
				}
			}else if(m_LayoutType == LayoutType.RightBehind){
				if(m_Hero0Ctrled){
					// In RightBehind a right jump stays in the same column (offset 2 *
					// m_iMaxRowNum) and uses the UnCloStraight curve. The check is column <
					// m_iRow, without the + 1 used by the other right-jump branches.
					if(m_iHero0Serial%m_iMaxRowNum < m_iRow){
						Hero0DropClothes++;
						m_CameMovSuc = false;
						m_HeroMoving = true;
						m_fMovingSpeedX = 0;
						DropClothesBeforeMove(true);
						m_iHero0Serial += 2 * m_iMaxRowNum;
						AnimHero0Suit(HeroEnum.Nor);
						m_Hero0Col.enabled = false;
						m_BezierCtrl.AddTaskToBezier(m_Hero0Tran, m_Hero0Tran.localPosition, m_GridMap[m_iHero0Serial].localPosition, BezierEnum.UnCloStraight, m_Shadow0Tran);
					}else{
						ShowTip("BorderAlert");
						return;
					}
				}else{
					if(m_iHero0Serial%m_iMaxRowNum < m_iRow){
						Hero1DropClothes++;
						m_CameMovSuc = false;
						m_HeroMoving = true;
						m_fMovingSpeedX = 0;
						DropClothesBeforeMove(false);
						m_iHero1Serial += 2 * m_iMaxRowNum;
						AnimHero1Suit(HeroEnum.Nor);
						m_Hero1Col.enabled = false;
						m_BezierCtrl.AddTaskToBezier(m_Hero1Tran, m_Hero1Tran.localPosition, m_GridMap[m_iHero1Serial].localPosition, BezierEnum.UnCloStraight, m_Shadow1Tran);
					}else{
						ShowTip("BorderAlert");
						return;
					}
				}
			}else{
				if(m_Hero0Ctrled){
					// MidBehind right jumps add 2 * m_iMaxRowNum + 1, the mirror of the left
					// offset of - 1, and keep the speed at 0.
					if(m_iHero1Serial%m_iMaxRowNum + 1 < m_iRow){
						m_CameMovSuc = false;
						m_HeroMoving = true;
						m_fMovingSpeedX = 0;
						DropClothesBeforeMove(true);
						m_iHero0Serial += 2 * m_iMaxRowNum + 1;
						AnimHero0Suit(HeroEnum.Nor);
						m_Hero0Col.enabled = false;
						m_BezierCtrl.AddTaskToBezier(m_Hero0Tran, m_Hero0Tran.localPosition, m_GridMap[m_iHero0Serial].localPosition, BezierEnum.ClockSlash, m_Shadow0Tran);
					}else{
						ShowTip("BorderAlert");
						return;
					}
				}else{
					if(m_iHero0Serial%m_iMaxRowNum + 1 < m_iRow){
						m_CameMovSuc = false;
						m_HeroMoving = true;
						m_fMovingSpeedX = 0;
						DropClothesBeforeMove(false);
						m_iHero1Serial += 2 * m_iMaxRowNum + 1;
						AnimHero1Suit(HeroEnum.Nor);
						m_Hero1Col.enabled = false;
						m_BezierCtrl.AddTaskToBezier(m_Hero1Tran, m_Hero1Tran.localPosition, m_GridMap[m_iHero1Serial].localPosition, BezierEnum.ClockSlash, m_Shadow1Tran);
					}else{
						ShowTip("BorderAlert");
						return;
					}
				}
			}
		}
		
		// Only a jump that has started reaches this point; it raises the hero parent above the
		// idle eagle parent for the length of the flight.
		m_IdleEagleParTran.SetSiblingIndex(m_iLowerIndex);
		m_HeroParentTran.SetSiblingIndex(m_iUpperIndex);
	}
	/// <summary>
	/// The comparison is strict, so a position exactly at m_fLeftLimit counts as unable to move.
	/// </summary>
	private bool CanMoveLeft(){//能往左走吗
		if(transform.localPosition.x < m_fLeftLimit){
			return true;
		}
		return false;
	}
	/// <summary>
	/// This is the mirror test; it is true only while x is strictly greater than m_fRightLimit.
	/// </summary>
	private bool CanMoveRight(){
		if(transform.localPosition.x > m_fRightLimit){
			return true;
		}
		return false;
	}
	/// <summary>
	/// Shows the game-over UI and sets m_bRestart for whatever code reads that flag.
	/// </summary>
	public void ShowRestart(){
		m_UICtrl.ShowGameOver();
		m_bRestart = true;
	}
	/// <summary>
	/// Opens the confirm dialog with ExchangePos as its callback, so the swap happens only through
	/// the dialog.
	/// </summary>
	private void ShowExcConfirm(string strContent){
		// The dialog is looked up once, as a child named Confirm under this object's parent, and
		// then kept in m_Confirm.
		if(m_Confirm == null){
			m_Confirm = transform.parent.Find("Confirm").GetComponent<Confirm>();
		}
		m_Confirm.gameObject.SetActive(true);
		m_Confirm.ShowConfirm(strContent, ExchangePos, true);
	}
	private void ShowTip(string strContent){
		if(m_Confirm == null){
			m_Confirm = transform.parent.Find("Confirm").GetComponent<Confirm>();
		}
		// strContent is a language key; the text actually shown comes from
		// GlobalData.Instance.GetLanContent.
		m_Confirm.ShowTip(GlobalData.Instance.GetLanContent(strContent));
	}
	 
	/// <summary>
	/// Swaps the two heroes' grid indices and flies both heroes between their current positions.
	/// The curve pair depends on the layout and on which hero is controlled. LeftBehind and
	/// MidBehind both use the straight pair. Control and m_LayoutType are not changed here.
	/// </summary>
	public void ExchangePos(){
		m_HeroMoving = true;
		// Resets the exchange cooldown counter to 0 when a swap starts.
		m_ExchangeCD = 0;
		if(m_LayoutType == LayoutType.whole){
			if(m_Hero0Ctrled){
				m_fMovingSpeedX = 0;
				// Both heroes drop clothes before the swap, so each drop checks the cell that hero
				// is leaving.
				DropClothesBeforeMove(true);
				DropClothesBeforeMove(false);
				// The indices are swapped in place, so afterwards m_GridMap[m_iHero0Serial] is the
				// cell hero1 started on.
				int temp = m_iHero0Serial;
				m_iHero0Serial = m_iHero1Serial;
				m_iHero1Serial = temp;
				AnimHero0Suit(HeroEnum.Nor);
				m_Hero0Col.enabled = false;
				AnimHero1Suit(HeroEnum.Nor);
				m_Hero1Col.enabled = false;
				// The endpoints are the heroes' current transforms, not m_GridMap cells, and each
				// hero gets its own shadow. The Up and Down curves are paired so that the two
				// paths differ.
				m_BezierCtrl.AddTaskToBezier(m_Hero0Tran, m_Hero0Tran.localPosition, m_Hero1Tran.localPosition, BezierEnum.LeftUpEx, m_Shadow0Tran);
				m_BezierCtrl.AddTaskToBezier(m_Hero1Tran, m_Hero1Tran.localPosition, m_Hero0Tran.localPosition, BezierEnum.LeftDownEx, m_Shadow1Tran);
			}else{
				m_fMovingSpeedX = 0f;
				DropClothesBeforeMove(true);
				DropClothesBeforeMove(false);
				int temp = m_iHero0Serial;
				m_iHero0Serial = m_iHero1Serial;
				m_iHero1Serial = temp;
				AnimHero0Suit(HeroEnum.Nor);
				m_Hero0Col.enabled = false;
				AnimHero1Suit(HeroEnum.Nor);
				m_Hero1Col.enabled = false;
				m_BezierCtrl.AddTaskToBezier(m_Hero0Tran, m_Hero0Tran.localPosition, m_Hero1Tran.localPosition, BezierEnum.RightUpEx, m_Shadow0Tran);
				m_BezierCtrl.AddTaskToBezier(m_Hero1Tran, m_Hero1Tran.localPosition, m_Hero0Tran.localPosition, BezierEnum.RightDownEx, m_Shadow1Tran);
			}
		}else if(m_LayoutType == LayoutType.RightBehind){
			if(m_Hero0Ctrled){
				m_fMovingSpeedX = 0;
				DropClothesBeforeMove(true);
				DropClothesBeforeMove(false);
				int temp = m_iHero0Serial;
				m_iHero0Serial = m_iHero1Serial;
				m_iHero1Serial = temp;
				AnimHero0Suit(HeroEnum.Nor);
				m_Hero0Col.enabled = false;
				AnimHero1Suit(HeroEnum.Nor);
				m_Hero1Col.enabled = false;
				// In RightBehind the Up and Down curves switch owner depending on which hero is
				// controlled.
				m_BezierCtrl.AddTaskToBezier(m_Hero0Tran, m_Hero0Tran.localPosition, m_Hero1Tran.localPosition, BezierEnum.RightUpEx, m_Shadow0Tran);
				m_BezierCtrl.AddTaskToBezier(m_Hero1Tran, m_Hero1Tran.localPosition, m_Hero0Tran.localPosition, BezierEnum.RightDownEx, m_Shadow1Tran);
			}else{
				m_fMovingSpeedX = 0;
				DropClothesBeforeMove(true);
				DropClothesBeforeMove(false);
				int temp = m_iHero0Serial;
				m_iHero0Serial = m_iHero1Serial;
				m_iHero1Serial = temp;
				AnimHero0Suit(HeroEnum.Nor);
				m_Hero0Col.enabled = false;
				AnimHero1Suit(HeroEnum.Nor);
				m_Hero1Col.enabled = false;
				m_BezierCtrl.AddTaskToBezier(m_Hero0Tran, m_Hero0Tran.localPosition, m_Hero1Tran.localPosition, BezierEnum.RightDownEx, m_Shadow0Tran);
				m_BezierCtrl.AddTaskToBezier(m_Hero1Tran, m_Hero1Tran.localPosition, m_Hero0Tran.localPosition, BezierEnum.RightUpEx, m_Shadow1Tran);
			}
		}else{
			// Any layout other than whole and RightBehind takes this straight-curve branch.
			if(m_Hero0Ctrled){
				m_fMovingSpeedX = 0;
				DropClothesBeforeMove(true);
				DropClothesBeforeMove(false);
				int temp = m_iHero0Serial;
				m_iHero0Serial = m_iHero1Serial;
				m_iHero1Serial = temp;
				AnimHero0Suit(HeroEnum.Nor);
				m_Hero0Col.enabled = false;
				AnimHero1Suit(HeroEnum.Nor);
				m_Hero1Col.enabled = false;
				m_BezierCtrl.AddTaskToBezier(m_Hero0Tran, m_Hero0Tran.localPosition, m_Hero1Tran.localPosition, BezierEnum.StraightUpEx, m_Shadow0Tran);
				m_BezierCtrl.AddTaskToBezier(m_Hero1Tran, m_Hero1Tran.localPosition, m_Hero0Tran.localPosition, BezierEnum.StraightDownEx, m_Shadow1Tran);
			}else{
				m_fMovingSpeedX = 0;
				DropClothesBeforeMove(true);
				DropClothesBeforeMove(false);
				int temp = m_iHero0Serial;
				m_iHero0Serial = m_iHero1Serial;
				m_iHero1Serial = temp;
				AnimHero0Suit(HeroEnum.Nor);
				m_Hero0Col.enabled = false;
				AnimHero1Suit(HeroEnum.Nor);
				m_Hero1Col.enabled = false;
				m_BezierCtrl.AddTaskToBezier(m_Hero0Tran, m_Hero0Tran.localPosition, m_Hero1Tran.localPosition, BezierEnum.StraightDownEx, m_Shadow0Tran);
				m_BezierCtrl.AddTaskToBezier(m_Hero1Tran, m_Hero1Tran.localPosition, m_Hero0Tran.localPosition, BezierEnum.StraightUpEx, m_Shadow1Tran);
			}
		}
		// This is the same upper and lower sibling order that a successful HeroJump leaves.
		m_IdleEagleParTran.SetSiblingIndex(m_iLowerIndex);
		m_HeroParentTran.SetSiblingIndex(m_iUpperIndex);
	}
	/// <summary>
	/// Closes the tips panel by hiding the parent of the Restart object, and clears m_TipsShowing.
	/// </summary>
	public void PressTipsBtn(){
		TipsInit();
		m_TipsShowing = false;
		m_RestartObj.transform.parent.gameObject.SetActive(false);
	}
	/// <summary>
	/// Looks up the tips panel's button, whose parent PressTipsBtn hides.
	/// </summary>
	void TipsInit(){
		// The path is relative to this object, and the lookup runs again on every press instead of
		// being cached.
		m_RestartObj = transform.Find("Tips/Restart").gameObject;
	}
	/// <summary>
	/// Strips one layer from a hero before it leaves its cell. When the hero still has clothes
	/// (HERO0NUM or HERO1NUM &gt; 0), DropHero0Clothes or DropHero1Clothes does the work. Otherwise
	/// a one-time ChestHair object is shown at the hero's position and its flag is cleared.
	/// </summary>
	private void DropClothesBeforeMove(bool bHero0Move){//脱去衣服
		if(bHero0Move){//脱去hero0的衣服
			// A departure cell with no entry in m_GridTypeMap drops nothing, whatever the hero is
			// wearing.
			if(!m_GridTypeMap.ContainsKey(m_iHero0Serial)){
				return;
			}
			// Both the clothes count and the ChestHair flag are used up, so there is nothing left
			// to drop.
			if(HERO0NUM < 1 && !m_bHero0ChestHair){
				//没有衣服
				return;
			}
			if(HERO0NUM > 0){
				//有衣服可脱
				DropHero0Clothes();
			}else{
				//只有胸罩了
				if(m_ChestHair0Tran == null){
					// The ChestHair object is instantiated only the first time and then reused,
					// being repositioned and reactivated each time.
					GameObject go = GameObject.Instantiate(m_ChestHairObj) as GameObject;
                    m_ChestHair0Tran = go.transform;
					// SetParent with one argument keeps the world transform, so the scale is reset
					// to 1 afterwards.
					m_ChestHair0Tran.SetParent(m_BackPaTran);
					m_ChestHair0Tran.localScale = new Vector3(1, 1, 1);
				}
				m_AudioMgr.PlayDynamicAudioByName(MusicType.Tear);
				// The local position is copied from the hero, so the object appears where the hero
				// stood before the jump.
				m_ChestHair0Tran.localPosition = m_Hero0Tran.localPosition;
				m_ChestHair0Tran.gameObject.SetActive(true);
				// Clearing the flag means the next call with an empty clothes count returns early
				// at the check above.
				m_bHero0ChestHair = false;
			}
		}else{
			// Hero1 follows the same rules as hero0, using HERO1NUM, m_bHero1ChestHair and its own
			// ChestHair object.
			if(!m_GridTypeMap.ContainsKey(m_iHero1Serial)){
				return;
			}
			if(HERO1NUM < 1 && !m_bHero1ChestHair){
				return;
			}
			if(HERO1NUM > 0){
				DropHero1Clothes();
			}else{
				//只有胸罩了
				if(m_ChestHair1Tran == null){
					GameObject go = GameObject.Instantiate(m_ChestHairObj) as GameObject;
					m_ChestHair1Tran = go.transform;
					m_ChestHair1Tran.SetParent(m_BackPaTran);
					m_ChestHair1Tran.localScale = new Vector3(1, 1, 1);
				}
				m_AudioMgr.PlayDynamicAudioByName(MusicType.Tear);
				m_ChestHair1Tran.localPosition = m_Hero1Tran.localPosition;
				m_ChestHair1Tran.gameObject.SetActive(true);
				m_bHero1ChestHair = false;
			}
		}
	}
}
