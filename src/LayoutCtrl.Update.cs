/*
 * Runs the per-frame logic for this controller. Update calls a fixed sequence of animation, effect
 * and camera steps, stops early while paused, and then turns the first touch into one of four
 * actions: a drag, a sideways jump, a landing from an eagle, or a tap on a hero. The flags
 * m_bRestart, m_HeroMoving, m_TipsShowing and m_bGetting block touch handling, and the steps here
 * clear some of them: GettingCloShow clears m_bGetting and RevertExHeroState clears m_HeroMoving.
 * CameraMove scrolls this transform by a set height and then calls ShowUpperGrid once.
 * AnimHero1Suit swaps the suit layers, body sprite and shader textures for one pose, and
 * HeroAnimatingWhenHorizontal chooses that pose from a step index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class LayoutCtrl : MonoBehaviour
{
    #region Anim
    /// <summary>
    /// Sets one pose on hero 1. Each of the five m_Hero1Suit images gets the sprite for the first
    /// ID in its list (m_Hero1_0List to m_Hero1_4List), and the matching texture goes into
    /// _BlendTex1 to _BlendTex5 on m_Hero1Shadow. If a list is empty, that layer and its blend
    /// texture are left as they were. Every pose except Nor adds HeroAnimDelta[k] to the ID. For
    /// example, a base ID of 100 with HeroAnimDelta[5] equal to 3 requests suit 103 for Right1.
    /// </summary>
    private void AnimHero1Suit(HeroEnum HeroSerial)
    {
        switch (HeroSerial)
        {
            // Nor uses the base IDs with no offset.
            case HeroEnum.Nor:
                if (m_Hero1_0List.Count > 0)
                {
                    // m_TempSpr is a shared scratch field. Each block reads its texture straight
                    // after setting it, so the image sprite and the shader texture always come
                    // from the same lookup.
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_0List[0]);
                    m_Hero1Suit[0].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero1_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_1List[0]);
                    m_Hero1Suit[1].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero1_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_2List[0]);
                    m_Hero1Suit[2].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero1_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_3List[0]);
                    m_Hero1Suit[3].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero1_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_4List[0]);
                    m_Hero1Suit[4].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            // From here on each pose repeats the Nor block and only adds an offset. The delta
            // index runs 1 to 8 in case order: Left1, Left2, Left3, LeftClimb, Right1, Right2,
            // Right3, RightDrag.
            case HeroEnum.Left1:
                if (m_Hero1_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_0List[0] + HeroAnimDelta[1]);
                    m_Hero1Suit[0].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero1_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_1List[0] + HeroAnimDelta[1]);
                    m_Hero1Suit[1].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero1_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_2List[0] + HeroAnimDelta[1]);
                    m_Hero1Suit[2].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero1_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_3List[0] + HeroAnimDelta[1]);
                    m_Hero1Suit[3].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero1_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_4List[0] + HeroAnimDelta[1]);
                    m_Hero1Suit[4].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            // Left2 uses delta index 2.
            case HeroEnum.Left2:
                if (m_Hero1_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_0List[0] + HeroAnimDelta[2]);
                    m_Hero1Suit[0].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero1_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_1List[0] + HeroAnimDelta[2]);
                    m_Hero1Suit[1].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero1_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_2List[0] + HeroAnimDelta[2]);
                    m_Hero1Suit[2].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero1_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_3List[0] + HeroAnimDelta[2]);
                    m_Hero1Suit[3].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero1_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_4List[0] + HeroAnimDelta[2]);
                    m_Hero1Suit[4].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            // Left3 uses delta index 3; HeroAnimatingWhenHorizontal picks this pose for its odd
            // steps.
            case HeroEnum.Left3:
                if (m_Hero1_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_0List[0] + HeroAnimDelta[3]);
                    m_Hero1Suit[0].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero1_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_1List[0] + HeroAnimDelta[3]);
                    m_Hero1Suit[1].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero1_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_2List[0] + HeroAnimDelta[3]);
                    m_Hero1Suit[2].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero1_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_3List[0] + HeroAnimDelta[3]);
                    m_Hero1Suit[3].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero1_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_4List[0] + HeroAnimDelta[3]);
                    m_Hero1Suit[4].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            // LeftClimb uses delta index 4.
            case HeroEnum.LeftClimb:
                if (m_Hero1_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_0List[0] + HeroAnimDelta[4]);
                    m_Hero1Suit[0].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero1_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_1List[0] + HeroAnimDelta[4]);
                    m_Hero1Suit[1].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero1_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_2List[0] + HeroAnimDelta[4]);
                    m_Hero1Suit[2].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero1_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_3List[0] + HeroAnimDelta[4]);
                    m_Hero1Suit[3].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero1_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_4List[0] + HeroAnimDelta[4]);
                    m_Hero1Suit[4].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            // Right1 uses delta index 5.
            case HeroEnum.Right1:
                if (m_Hero1_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_0List[0] + HeroAnimDelta[5]);
                    m_Hero1Suit[0].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero1_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_1List[0] + HeroAnimDelta[5]);
                    m_Hero1Suit[1].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero1_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_2List[0] + HeroAnimDelta[5]);
                    m_Hero1Suit[2].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero1_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_3List[0] + HeroAnimDelta[5]);
                    m_Hero1Suit[3].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero1_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_4List[0] + HeroAnimDelta[5]);
                    m_Hero1Suit[4].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            case HeroEnum.Right2:
                if (m_Hero1_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_0List[0] + HeroAnimDelta[6]);
                    m_Hero1Suit[0].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero1_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_1List[0] + HeroAnimDelta[6]);
                    m_Hero1Suit[1].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero1_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_2List[0] + HeroAnimDelta[6]);
                    m_Hero1Suit[2].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero1_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_3List[0] + HeroAnimDelta[6]);
                    m_Hero1Suit[3].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero1_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_4List[0] + HeroAnimDelta[6]);
                    m_Hero1Suit[4].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            // Right3 uses delta index 7; it is the other pose used for the odd horizontal steps.
            case HeroEnum.Right3:
                if (m_Hero1_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_0List[0] + HeroAnimDelta[7]);
                    m_Hero1Suit[0].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero1_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_1List[0] + HeroAnimDelta[7]);
                    m_Hero1Suit[1].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero1_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_2List[0] + HeroAnimDelta[7]);
                    m_Hero1Suit[2].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero1_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_3List[0] + HeroAnimDelta[7]);
                    m_Hero1Suit[3].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero1_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_4List[0] + HeroAnimDelta[7]);
                    m_Hero1Suit[4].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            // RightDrag uses delta index 8, the highest index read from HeroAnimDelta here.
            case HeroEnum.RightDrag:
                if (m_Hero1_0List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_0List[0] + HeroAnimDelta[8]);
                    m_Hero1Suit[0].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex1", m_TempSpr.texture);
                }
                if (m_Hero1_1List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_1List[0] + HeroAnimDelta[8]);
                    m_Hero1Suit[1].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex2", m_TempSpr.texture);
                }
                if (m_Hero1_2List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_2List[0] + HeroAnimDelta[8]);
                    m_Hero1Suit[2].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex3", m_TempSpr.texture);
                }
                if (m_Hero1_3List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_3List[0] + HeroAnimDelta[8]);
                    m_Hero1Suit[3].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex4", m_TempSpr.texture);
                }
                if (m_Hero1_4List.Count > 0)
                {
                    m_TempSpr = GlobalData.Instance.GetHeroSuitByID(m_Hero1_4List[0] + HeroAnimDelta[8]);
                    m_Hero1Suit[4].sprite = m_TempSpr;
                    m_Hero1Shadow.SetTexture("_BlendTex5", m_TempSpr.texture);
                }
                break;
            // Any other pose leaves the suit layers unchanged, but the body sprite below is still
            // updated.
            default:
                break;
        }
        // The body sprite is looked up by casting the pose to int, so m_Hero1SprMap needs an entry
        // for every pose passed in. The same sprite's texture is set as _Hero so the material
        // matches m_Hero1Img.
        m_TempSpr = m_Hero1SprMap[(int)HeroSerial];
        m_Hero1Shadow.SetTexture("_Hero", m_TempSpr.texture);
        m_Hero1Img.sprite = m_TempSpr;
    }
    #endregion

    private void Update()
    {
        // This call runs before the pause check, so it keeps working while the game is paused.
        DanmuJudge();
        // While paused, no animation, camera movement or touch input is processed.
        if (m_UICtrl.m_isPause)
        {
            return;
        }
        // The frame's visual updates run in this order every unpaused frame, before the landing
        // check and the camera.
        EagleNestAnim();
        ProcessEagle();
        ProcessFeather();
        ClotheStretch();
        GettingCloShow();
        CloudMove();
        MileStoneMove();
        // The fallen eagle is updated only while its object is active in the hierarchy.
        if (m_FallenEagle.gameObject.activeInHierarchy)
        {
            ProcessFallenEagle();
        }
        // While holding an eagle, landing unlocks once the current eagle's local y is at least 480
        // above m_EagleFlyOriginPos.y. For example, origin 100 and eagle 580 gives 480, which sets
        // m_CanLand. The flag stays set until a landing touch clears it.
        if (m_CatchEagle && !m_CanLand)
        {
            if (m_CurEagle != null)
            {
                if (m_CurEagle.localPosition.y - m_EagleFlyOriginPos.y >= 480.0f)
                {
                    m_CanLand = true;
                }
            }
        }
        // The camera moves before the input gate, so it keeps scrolling while a restart, a hero
        // move, a tip or a clothing effect blocks touches.
        CameraMove();
        if (m_bRestart || m_HeroMoving || m_TipsShowing || m_bGetting)
        {
            return;
        }
        // Only the first touch is read, and its phase picks the branch. A single frame can match
        // only one phase.
        if (Input.touchCount > 0)
        {
            // A press on the special UI layer is recorded in m_bPressOnUISpecial so that the
            // release of the same touch is also ignored.
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                if (RayCastOnUISpecial())
                {
                    m_bPressOnUISpecial = true;
                    return;
                }
                // If the confirm control is already pressed, the touch start does nothing here;
                // its release clears the flag further down.
                if (m_Confirm.m_Pressed)
                {
                    return;
                }
                // On foot, a press starts a drag. Held on an eagle, a press may land the hero
                // instead.
                if (!m_CatchEagle)
                {
                    HeroStartToDrag();
                }
                else
                {
                    // Landing needs m_CanLand and a last m_EagleStateList entry that is neither
                    // Naked nor Fall. Reading index Count - 1 assumes the list is not empty while
                    // m_CatchEagle is set.
                    if (m_CanLand && m_EagleStateList[m_EagleStateList.Count - 1] != EagleState.Naked && m_EagleStateList[m_EagleStateList.Count - 1] != EagleState.Fall)
                    {
                        HeroLand();
                        // m_CanLand and the fly timer are reset in the same frame, so a second tap
                        // cannot land again while the SetCatchFalse coroutine is pending.
                        StartCoroutine("SetCatchFalse");
                        m_CanLand = false;
                        m_HeroFlyTime = 0;
                    }
                }
            }
            // During a move, the horizontal mouse axis, scaled by m_fSlidingFactor, adds up in
            // m_fHorizontalMove. Nothing adds up while holding an eagle.
            if (Input.touches[0].phase == TouchPhase.Moved)
            {
                if (!m_CatchEagle)
                {
                    m_fHorizontalMove += Input.GetAxis("Mouse X") * m_fSlidingFactor;
                }
            }
            // The release repeats the press checks: a special-UI press or a confirm press uses up
            // the release and clears its flag.
            if (Input.touches[0].phase == TouchPhase.Ended)
            {
                if (m_bPressOnUISpecial)
                {
                    m_bPressOnUISpecial = false;
                    return;
                }
                if (m_Confirm.m_Pressed)
                {
                    m_Confirm.m_Pressed = false;
                    return;
                }
                if (!m_CatchEagle)
                {
                    // A total swipe larger than m_fHorizontal in either direction is a jump, and
                    // each jump adds one to m_ExchangeCD. For example, with a threshold of 50, a
                    // total of -80 calls HeroJump(true) and +80 calls HeroJump(false).
                    if (Mathf.Abs(m_fHorizontalMove) > m_fHorizontal)
                    {
                        m_ExchangeCD++;
                        if (m_fHorizontalMove < 0)
                        {
                            HeroJump(true);
                        }
                        else
                        {
                            HeroJump(false);
                        }
                    }
                    else
                    {
                        // A shorter swipe counts as a tap. It first checks for a hit on a hero and
                        // then calls RevertStartToClimb.
                        RaycastOnItem();
                        RevertStartToClimb();
                    }
                    // The total is cleared only on a release made on foot, ready for the next
                    // gesture.
                    m_fHorizontalMove = 0;
                }
            }
        }
    }

    /// <summary>
    /// While m_bGetting is set, two timers play the clothing-gain effect. Over m_GetCloTimeCon,
    /// m_ScaleCloTran grows from 1 to 1.414 in x and y while m_ScaleImg fades from alpha 0.6 to 0.
    /// Over m_WhiteCloTimeCon, the white material's Width goes from 0.5 to 1.
    /// </summary>
    private void GettingCloShow()
    {
        if (m_bGetting)
        {
            m_GetCloTime += Time.deltaTime;
            float fCloT = m_GetCloTime / m_GetCloTimeCon;
            // Lerp clamps t to the range 0 to 1, so the frame that overshoots the duration stays
            // at full scale. At half the duration, t is 0.5, the scale is about 1.207 and the
            // alpha is 0.3.
            m_ScaleCloTran.localScale = Vector3.Lerp(new Vector3(1, 1, 1), new Vector3(1.414f, 1.414f, 1), fCloT);
            m_ScaleImg.color = new Color(1, 1, 1, Mathf.Lerp(0.6f, 0, fCloT));
            m_WhiteCloTime += Time.deltaTime;
            m_WhiteMat.SetFloat("Width", Mathf.Lerp(0.5f, 1, m_WhiteCloTime / m_WhiteCloTimeCon));
            // When the main timer passes its duration, m_bGetting is cleared, which lets Update
            // handle touches again. The scaled object is hidden and its timer reset.
            if (m_GetCloTime > m_GetCloTimeCon)
            {
                m_bGetting = false;
                m_ScaleCloTran.gameObject.SetActive(false);
                m_GetCloTime = 0;
            }
            else
            {
                // The white image is checked only on frames where the main effect is still
                // running. If the main effect ends first, m_WhiteImg and m_WhiteCloTime are not
                // touched here.
                if (m_WhiteCloTime > m_WhiteCloTimeCon)
                {
                    m_WhiteImg.gameObject.SetActive(false);
                    m_WhiteCloTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// While m_CameMovSuc is false, this moves the transform down by m_iNorHeight in total, with an
    /// optional sideways drift. It then resets and calls ShowUpperGrid once. It does nothing while
    /// the hero holds an eagle.
    /// </summary>
    private void CameraMove()
    {
        if (m_CatchEagle)
        {
            return;
        }
        if (!m_CameMovSuc)
        {
            // The vertical speed rises linearly from 0 to m_fMovingSpeedConst over m_fYRisingTCon
            // seconds and then holds at that value.
            if (m_VerticalLength < m_iNorHeight)
            {
                m_fYRisingT += Time.deltaTime;
                if (m_fYRisingT < m_fYRisingTCon)
                {
                    m_fMovingSpeedY = Mathf.Lerp(0, m_fMovingSpeedConst, m_fYRisingT / m_fYRisingTCon);
                }
                float move = m_fMovingSpeedY * Time.deltaTime;
                // The last step is cut so the total drop is exactly m_iNorHeight. For example,
                // with height 300, length 290 and move 25, the transform drops only 10.
                // m_VerticalLength still gains the full 25 to reach 315, so the reset branch runs
                // on the next frame.
                if (m_VerticalLength + move < m_iNorHeight)
                {
                    transform.localPosition += new Vector3(0, -move, 0);
                }
                else
                {
                    transform.localPosition += new Vector3(0, -(m_iNorHeight - m_VerticalLength), 0);
                }
                m_VerticalLength += move;

                // The sideways drift happens only while the vertical scroll is still running, so
                // it stops on the same frame.
                if (m_fMovingSpeedX != 0)
                {
                    // The sideways travel is clamped at ±120, and the tracked length stops there
                    // too. With speed < 0 and m_HorizontalLength at -110, the step is
                    // -(−110+120) = -10, which lands exactly at -120.
                    if (Mathf.Abs(m_HorizontalLength) + Mathf.Abs(m_fMovingSpeedX * Time.deltaTime) < 120)
                    {
                        transform.localPosition += new Vector3(m_fMovingSpeedX * Time.deltaTime, 0, 0);
                        m_HorizontalLength += m_fMovingSpeedX * Time.deltaTime;
                    }
                    else
                    {
                        if (m_fMovingSpeedX < 0)
                        {
                            transform.localPosition += new Vector3(-(m_HorizontalLength + 120), 0, 0);
                            m_HorizontalLength = -120;
                        }
                        else
                        {
                            transform.localPosition += new Vector3(120 - m_HorizontalLength, 0, 0);
                            m_HorizontalLength = 120;
                        }
                    }
                }
            }
            else
            {
                // The reset and ShowUpperGrid run one frame after the target is reached, and
                // setting m_CameMovSuc stops further calls until it is cleared. m_fMovingSpeedY
                // keeps its last value, but the ramp at the next start overwrites it.
                m_HorizontalLength = 0;
                m_VerticalLength = 0;
                m_fYRisingT = 0;
                ShowUpperGrid();
                m_CameMovSuc = true;
            }
        }
    }

    /// <summary>
    /// Raycasts the UI at the pointer position into the reused m_RaycastResults. It returns true
    /// only when the first, frontmost hit is on the special layer. m_UISpecialMask is compared with
    /// == against a layer number, so it must hold a layer index, not a bitmask. As a side effect it
    /// clears m_StartToExc.
    /// </summary>
    public bool RayCastOnUISpecial()
    {
        m_StartToExc = false;
        m_Pointer.position = Input.mousePosition;
        m_RaycastResults.Clear();
        EventSystem.current.RaycastAll(m_Pointer, m_RaycastResults);
        if (m_RaycastResults.Count > 0)
        {
            if (m_RaycastResults[0].gameObject.layer == m_UISpecialMask)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Handles a tap on a hero. Only the UI hit object named "0" counts while m_Hero0Ctrled is
    /// true, and only "1" counts otherwise. A valid tap shows a tip or opens the exchange
    /// confirmation. m_StartToExc is cleared first and set again only when the tap passes both
    /// checks.
    /// </summary>
    private void RaycastOnItem()
    {
        m_StartToExc = false;
        m_Pointer.position = Input.mousePosition;
        m_RaycastResults.Clear();
        EventSystem.current.RaycastAll(m_Pointer, m_RaycastResults);
        if (m_RaycastResults.Count > 0)
        {
            if (m_RaycastResults[0].gameObject.layer == m_HeroMask) //Hero
            {
                if (m_Hero0Ctrled)
                {
                    if (m_RaycastResults[0].gameObject.name == "0")
                    {
                        // The NoCloth tip needs both hero counts below 1 and both chest-hair flags
                        // off. Otherwise ExCD blocks the tap until enough jumps have added up. For
                        // example, with m_ExCD at 3 and two jumps, the ExCD tip is shown.
                        if (HERO1NUM < 1 && !m_bHero0ChestHair && HERO0NUM < 1 && !m_bHero1ChestHair)
                        {
                            ShowTip("NoCloth");
                        }
                        else if (m_ExchangeCD < m_ExCD)
                        {
                            ShowTip("ExCD");
                        }
                        else
                        {
                            m_StartToExc = true;
                            if (!m_CatchEagle)
                            {
                                // A set m_DealBug uses up one qualifying tap: the flag is cleared
                                // and no confirmation opens, although m_StartToExc stays true.
                                if (m_DealBug)
                                {
                                    m_DealBug = false;
                                    return;
                                }
                                ShowExcConfirm("ExcPos");
                            }
                        }
                    }
                }
                else
                {
                    // This branch mirrors the one above for the other hero object, named "1".
                    if (m_RaycastResults[0].gameObject.name == "1")
                    {
                        if (HERO1NUM < 1 && !m_bHero0ChestHair && HERO0NUM < 1 && !m_bHero1ChestHair)
                        {
                            ShowTip("NoCloth");
                        }
                        else if (m_ExchangeCD < m_ExCD)
                        {
                            ShowTip("ExCD");
                        }
                        else
                        {
                            m_StartToExc = true;
                            if (!m_CatchEagle)
                            {
                                if (m_DealBug)
                                {
                                    m_DealBug = false;
                                    return;
                                }
                                ShowExcConfirm("ExcPos");
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the hero that is not being controlled to a pose for step iSerial. Steps 0, 2 and 4 use
    /// Nor. When m_Left is true, step 1 uses Left3 and step 3 uses Right3; otherwise these two are
    /// swapped. Any other value changes nothing. Hero 1 is animated when m_Hero0Ctrled is true, and
    /// hero 0 otherwise.
    /// </summary>
    public void HeroAnimatingWhenHorizontal( int iSerial)
    {
        if (m_Hero0Ctrled)
        {
            if (m_Left)
            {
                switch (iSerial)
                {
                    case 0:
                        AnimHero1Suit(HeroEnum.Nor);
                        break;
                    case 1:
                        AnimHero1Suit(HeroEnum.Left3);
                        break;
                    case 2:
                        AnimHero1Suit(HeroEnum.Nor);
                        break;
                    case 3:
                        AnimHero1Suit(HeroEnum.Right3);
                        break;
                    case 4:
                        AnimHero1Suit(HeroEnum.Nor);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (iSerial)
                {
                    case 0:
                        AnimHero1Suit(HeroEnum.Nor);
                        break;
                    case 1:
                        AnimHero1Suit(HeroEnum.Right3);
                        break;
                    case 2:
                        AnimHero1Suit(HeroEnum.Nor);
                        break;
                    case 3:
                        AnimHero1Suit(HeroEnum.Left3);
                        break;
                    case 4:
                        AnimHero1Suit(HeroEnum.Nor);
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            if (m_Left)
            {
                switch (iSerial)
                {
                    case 0:
                        AnimHero0Suit(HeroEnum.Nor);
                        break;
                    case 1:
                        AnimHero0Suit(HeroEnum.Left3);
                        break;
                    case 2:
                        AnimHero0Suit(HeroEnum.Nor);
                        break;
                    case 3:
                        AnimHero0Suit(HeroEnum.Right3);
                        break;
                    case 4:
                        AnimHero0Suit(HeroEnum.Nor);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (iSerial)
                {
                    case 0:
                        AnimHero0Suit(HeroEnum.Nor);
                        break;
                    case 1:
                        AnimHero0Suit(HeroEnum.Right3);
                        break;
                    case 2:
                        AnimHero0Suit(HeroEnum.Nor);
                        break;
                    case 3:
                        AnimHero0Suit(HeroEnum.Left3);
                        break;
                    case 4:
                        AnimHero0Suit(HeroEnum.Nor);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Leapfrogs two pairs of background pieces. The lower of m_UpperBack0 and m_LowerBack0 in
    /// local y moves up by its own RectTransform height once m_Hero0Tran rises above a point 160
    /// world units below the higher piece. Its partner piece with suffix 1 moves by its own height
    /// at the same time. The trigger compares world positions, while the shift changes local
    /// positions.
    /// </summary>
    void ChangeBackPos()
    {
        if (m_UpperBack0.localPosition.y > m_LowerBack0.localPosition.y)
        {
            if (m_Hero0Tran.position.y > m_UpperBack0.position.y - 160)
            {
                Vector3 posTemp = m_LowerBack0.localPosition;
                posTemp.y = posTemp.y + m_LowerBack0.GetComponent<RectTransform>().sizeDelta.y;
                m_LowerBack0.localPosition = posTemp;
                Vector3 posTemp1 = m_LowerBack1.localPosition;
                posTemp1.y = posTemp1.y + m_LowerBack1.GetComponent<RectTransform>().sizeDelta.y;
                m_LowerBack1.localPosition = posTemp1;
            }
        }
        else
        {
            if (m_Hero0Tran.position.y > m_LowerBack0.position.y - 160)
            {
                Vector3 posTemp = m_UpperBack0.localPosition;
                posTemp.y = posTemp.y + m_UpperBack0.GetComponent<RectTransform>().sizeDelta.y;
                m_UpperBack0.localPosition = posTemp;
                Vector3 posTemp1 = m_UpperBack1.localPosition;
                posTemp1.y = posTemp1.y + m_UpperBack1.GetComponent<RectTransform>().sizeDelta.y;
                m_UpperBack1.localPosition = posTemp1;
            }
        }
    }

    #region 辅助位置修正
    /// <summary>
    /// Restores both heroes after an exchange. It reapplies clothes for both, straightens the
    /// shadows, turns the colliders back on, hands control to the other hero and clears
    /// m_HeroMoving, which lets Update handle touches again.
    /// </summary>
    public void RevertExHeroState()
    {
        GetClothesAfterMove(true);
        GetClothesAfterMove(false);
        m_Shadow0Tran.localRotation = Quaternion.identity;
        m_Shadow1Tran.localRotation = Quaternion.identity;
        m_Hero1Col.enabled = true;
        m_Hero0Col.enabled = true;
        m_Hero0Ctrled = !m_Hero0Ctrled;
        m_HeroMoving = false;
        // The eagle parent is placed before the hero parent. SetSiblingIndex shifts the other
        // children, so reversing these two calls can give a different final order.
        m_IdleEagleParTran.SetSiblingIndex(m_iUpperIndex);
        m_HeroParentTran.SetSiblingIndex(m_iLowerIndex);
    }
    #endregion
}
