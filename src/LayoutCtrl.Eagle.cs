using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// description 布局
/// </summary>
public partial class LayoutCtrl : MonoBehaviour
{
    #region Eagle

    /// <summary>
    /// Copies the eagle, nest and feather tuning values from GlobalData.Instance.m_SettingInfo into
    /// fields, so a later change to the settings reaches this code only when this runs again.
    /// </summary>
    void InitValues()
    {
        m_NestOffset = GlobalData.Instance.m_SettingInfo.NestAnimOffset;
        // The state rates are fractions of a bird's total fly time: ProcessEagle compares the fly
        // timer with total*m_FirStateRate and with total*(m_FirStateRate+m_SecStateRate).
        m_FirStateRate = GlobalData.Instance.m_SettingInfo.FirStateRate;
        m_SecStateRate = GlobalData.Instance.m_SettingInfo.SecStateRate;
        m_ThirStateRate = GlobalData.Instance.m_SettingInfo.ThirStateRate;
        m_EagleOffset0 = GlobalData.Instance.m_SettingInfo.EagleAnimTime0;
        m_EagleOffset1 = GlobalData.Instance.m_SettingInfo.EagleAnimTime1;
        m_EagleOffset2 = GlobalData.Instance.m_SettingInfo.EagleAnimTime2;
        // m_FrameSingle is the number of wing-frame ticks between two mirror flips of a bird, and
        // CreateEagle draws each bird's starting tick between 0 and it.
        m_FrameSingle = GlobalData.Instance.m_SettingInfo.MirrorFrame;
        // Bounds for a bird's total fly time, in seconds, since ProcessEagle adds Time.deltaTime
        // to the fly timer it is compared against.
        m_MinTotalFly = GlobalData.Instance.m_SettingInfo.EagleFlyMin;
        m_MaxTotalFly = GlobalData.Instance.m_SettingInfo.EagleFlyMax;
        m_ShiftGrid = GlobalData.Instance.m_SettingInfo.ShiftGridNum;
        m_TotalSpeed0 = GlobalData.Instance.m_SettingInfo.FirstSpeed;
        m_TotalSpeed1 = GlobalData.Instance.m_SettingInfo.SecondSpeed;
        m_TotalSpeed2 = GlobalData.Instance.m_SettingInfo.ThirdSpeed;
        m_EagleUpSpeed = GlobalData.Instance.m_SettingInfo.EagleUpSpeed;
        m_EagleDownSpeed = GlobalData.Instance.m_SettingInfo.EagleDownSpeed;
        m_FeaAnimOffset = GlobalData.Instance.m_SettingInfo.FeaAnimTime;
        m_FeaShift = GlobalData.Instance.m_SettingInfo.FeatherShift;
        m_FeaVerSpeed = GlobalData.Instance.m_SettingInfo.FeaVerSpeed;
        m_FeaAlphaChange = GlobalData.Instance.m_SettingInfo.FeaAlphaChange;
        m_FeaTotalSpeed = GlobalData.Instance.m_SettingInfo.FeaSpeedRatio;
        m_MinFeaNum0 = GlobalData.Instance.m_SettingInfo.FirFeaNumMin;
        m_MaxFeaNum0 = GlobalData.Instance.m_SettingInfo.FirFeaNumMax;
        m_MinFeaNum1 = GlobalData.Instance.m_SettingInfo.SecFeaNumMin;
        m_MaxFeaNum1 = GlobalData.Instance.m_SettingInfo.SecFeaNumMax;
        m_MinFeaNum2 = GlobalData.Instance.m_SettingInfo.ThirFeaNumMin;
        m_MaxFeaNum2 = GlobalData.Instance.m_SettingInfo.ThirFeaNumMax;
    }

    /// <summary>
    /// description 人物脱离抓取旋转
    /// </summary>
    void SetRotParent(Transform upHero, Transform lowHero, Transform eagle)
    {
        // Builds the hanging chain for a caught bird: m_RotPoint0 under the bird, the upper hero
        // under m_RotPoint0, m_RotPoint1 under that hero and the lower hero under m_RotPoint1.
        // Turning m_RotPoint0 then swings both heroes, and turning m_RotPoint1 swings only the
        // lower one. Without a catch in progress nothing is rebuilt.
        if (m_CatchEagle == false)
        {
            return;
        }

        // The pivot starts 63 units below the bird; ProcessEagle later keeps it 80 units below
        // m_CurEagle each frame.
        m_RotPoint0.localPosition = eagle.localPosition + new Vector3(0f, -63f);
        // The hero further left becomes the upper one. The other case uses the same offsets
        // mirrored on x and starts both swing speeds with the opposite sign.
        if (upHero.localPosition.x < lowHero.localPosition.x)
        {
            upHero.SetParent(m_RotPoint0);
            upHero.localPosition = new Vector3(53f, -124f);
            m_RotPoint1.SetParent(upHero);
            m_RotPoint1.localPosition = new Vector3(16f, -37f);
            lowHero.SetParent(m_RotPoint1);
            lowHero.localPosition = new Vector3(43, -96f);

            m_RotSpeed0 = m_ConRotSpeed0;
            m_RotSpeed1 = m_ConRotSpeed1;
        }
        else
        {
            upHero.SetParent(m_RotPoint0);
            upHero.localPosition = new Vector3(-60f, -120f);
            m_RotPoint1.SetParent(upHero);
            m_RotPoint1.localPosition = new Vector3(-16f, -37f);
            lowHero.SetParent(m_RotPoint1);
            lowHero.localPosition = new Vector3(-43f, -96);
           
            m_RotSpeed0 = -m_ConRotSpeed0;
            m_RotSpeed1 = -m_ConRotSpeed1;
        }

        // Rotations are zeroed so a spin from an earlier fall does not tilt the new pose.
        m_Hero0Tran.localRotation = Quaternion.identity;
        m_Hero1Tran.localRotation = Quaternion.identity;
        m_RotPoint0.localRotation = Quaternion.identity;
        m_RotPoint1.localRotation = Quaternion.identity;

        // Moved to the end of their parent's children so they draw over their siblings, as uGUI
        // draws in sibling order.
        m_RotPoint0.SetAsLastSibling();
        m_RotPoint1.SetAsLastSibling();

        m_AudioMgr.PlayDynamicAudioByName(MusicType.a0);

        // Re-arms the four one-shot audio flags that ProcessEagle's state switch consumes, so each
        // state's sound starts once per catch.
        m_EaAudio00 = true;
        m_EaAudio01 = true;
        m_EaAudio02 = true;
        m_EaAudio03 = true;
    }

    /// <summary>
    /// description 取消旋转节点父物体节点
    /// </summary>
    void UnParentRot()
    {
        // Undoes SetRotParent. The heroes and m_RotPoint1 go back under m_HeroParentTran, keeping
        // their world positions as SetParent does by default, and m_RotPoint0 stays where it is
        // but loses its tilt. Resetting the first-leg flags and timers makes the next swing start
        // again with a quarter-length first leg.
        m_FirstRot0 = true;
        m_FirstRot1 = true;

        m_RotPoint1.SetParent(m_HeroParentTran);
        m_Hero0Tran.SetParent(m_HeroParentTran);
        m_Hero1Tran.SetParent(m_HeroParentTran);

        m_RotPoint0.localRotation = Quaternion.identity;
        m_RotPoint1.localRotation = Quaternion.identity;

        m_RotTimer0 = 0f;
        m_RotTimer1 = 0f;
    }

    /// <summary>
    /// description 加载鸟相关资源
    /// </summary>
    void LoadEagle()
    {
        // Each list is loaded only while it is still null, so repeated calls reuse the sprites
        // already loaded. The paths are built from the loop index: two nest frames, two empty-nest
        // frames, four feathers, two frames for each flight stage and one falling sprite. A
        // missing asset leaves a null entry, because Resources.Load returns null and the as cast
        // keeps it.
        if (m_NestList == null)
        {
            m_NestList = new List<Sprite>();
            for (int i = 0; i < 2; ++i)
            {
                m_NestList.Add(Resources.Load("Textures/Eagle/Nest/niaowo" + i, typeof(Sprite)) as Sprite);
            }
        }
        if (m_EmpNestList == null)
        {
            m_EmpNestList = new List<Sprite>();
            for (int i = 0; i < 2; ++i)
            {
                m_EmpNestList.Add(Resources.Load("Textures/Eagle/EmptyNest/niaowo0" + i, typeof(Sprite)) as Sprite);
            }
        }

        if (m_FeatherList == null)
        {
            m_FeatherList = new List<Sprite>();
            for (int i = 0; i < 4; ++i)
            {
                m_FeatherList.Add(Resources.Load("Textures/Eagle/Feather/s0" + i, typeof(Sprite)) as Sprite);
            }
        }

        if (m_EagleList0 == null)
        {
            m_EagleList0 = new List<Sprite>();
            for (int i = 0; i < 2; ++i)
            {
                m_EagleList0.Add(Resources.Load("Textures/Eagle/EagleStage/1/s0" + i, typeof(Sprite)) as Sprite);
            }
        }

        if (m_EagleList1 == null)
        {
            m_EagleList1 = new List<Sprite>();
            for (int i = 0; i < 2; ++i)
            {
                m_EagleList1.Add(Resources.Load("Textures/Eagle/EagleStage/2/s0" + i, typeof(Sprite)) as Sprite);
            }
        }

        if (m_EagleList2 == null)
        {
            m_EagleList2 = new List<Sprite>();
            for (int i = 0; i < 2; ++i)
            {
                m_EagleList2.Add(Resources.Load("Textures/Eagle/EagleStage/3/s0" + i, typeof(Sprite)) as Sprite);
            }
        }

        if (m_FallEagle == null)
        {
            m_FallEagle = Resources.Load("Textures/Eagle/EagleStage/last", typeof(Sprite)) as Sprite;
        }
    }

    /// <summary>
    /// description 巢穴图片切换
    /// </summary>
    void EagleNestAnim()
    {
        // Flips every tracked nest between its two frames once per m_NestOffset seconds. The
        // subtraction keeps leftover time, so with m_NestOffset 0.5 and a 0.6 s frame the next
        // flip comes 0.4 s later. Even after a long frame there is at most one flip per call.
        if (m_EagleNestDic.Count > 0)
        {
            m_PassTime += Time.deltaTime;
            if (m_PassTime >= m_NestOffset)
            {
                m_PassTime -= m_NestOffset;
                // m_NestOrderList is indexed in the dictionary's enumeration order through
                // ElementAt, so it has to gain and lose entries at the same positions as
                // m_EagleNestDic, as RecycleNest does.
                for (int i = 0; i < m_EagleNestDic.Count; ++i)
                {
                    // A nest whose key has left m_ItemsMap is skipped; the rest still animate.
                    if (!m_ItemsMap.ContainsKey(m_EagleNestDic.ElementAt(i).Key))
                    {
                        continue;
                    }
                    Image nestImg = m_ItemsMap[m_EagleNestDic.ElementAt(i).Key];
                    bool hasEagle = m_EagleNestDic.ElementAt(i).Value;
                    // The frame index toggles whatever the nest's value is, but only a nest marked
                    // true gets the nest sprite.
                    m_NestOrderList[i] = (m_NestOrderList[i] + 1) % 2;
                    if (hasEagle)
                    {
                        nestImg.sprite = m_NestList[m_NestOrderList[i]];
                    }
                }
            }
        }
    }

    /// <summary>
    /// description 图标清除
    /// </summary>
    void RecycleNest(int thisSerial)
    {
        // Only a serial present in m_GridTypeMap is handled. The first nest whose key is gone from
        // m_GridMap, or shares thisSerial's tile transform, is removed together with the frame
        // entry at the same index. The loop stops after one removal, because removing shifts the
        // positions that ElementAt and m_NestOrderList use. thisSerial must be in m_GridMap by the
        // time a nest key that is still there gets compared.
        if (m_GridTypeMap.ContainsKey(thisSerial))
        {
            int keyValue = 0;
            for (int i = 0; i < m_EagleNestDic.Count; i++)
            {
                keyValue = m_EagleNestDic.ElementAt(i).Key;
                if (!m_GridMap.ContainsKey(keyValue) || (m_GridMap[keyValue] == m_GridMap[thisSerial]))
                {
                    m_EagleNestDic.Remove(keyValue);
                    m_NestOrderList.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// description 创建鸟
    /// </summary>
    /// <param name="thisSerial"></param>
    void CreateEagle(int thisSerial)
    {
        // Spawns a bird over tile thisSerial and makes it the caught one. Bird and shadow are
        // popped from the ends of their recycle stacks, or instantiated under m_EagleParent with
        // scale one when a stack is empty.
        Transform eagleTran = null;
        Transform shadowTran = null;

        if (m_RecycleShadowList.Count > 0)
        {
            shadowTran = m_RecycleShadowList[m_RecycleShadowList.Count - 1];
            m_RecycleShadowList.RemoveAt(m_RecycleShadowList.Count - 1);
        }
        else
        {
            shadowTran = Instantiate(m_EagleShadowPref);
            shadowTran.SetParent(m_EagleParent);
            shadowTran.localScale = Vector2.one;
        }

        if (m_RecycleEagle.Count > 0)
        {
            eagleTran = m_RecycleEagle[m_RecycleEagle.Count - 1];
            m_RecycleEagle.RemoveAt(m_RecycleEagle.Count - 1);
        }
        else
        {
            eagleTran = Instantiate(m_EaglePrefab);

            eagleTran.SetParent(m_EagleParent);
            eagleTran.localScale = Vector2.one;
        }

        // The bird sits 60 units right of and 80 units above the tile, and m_GridMap must hold
        // thisSerial.
        eagleTran.localPosition = m_GridMap[thisSerial].localPosition;
        eagleTran.localPosition += new Vector3(60f, 80f);
        shadowTran.localPosition = eagleTran.localPosition + m_ShadowOffset;
        eagleTran.gameObject.SetActive(true);
        shadowTran.gameObject.SetActive(true);
        // From here each per-bird list gains exactly one entry, so all fourteen stay the same
        // length and share the bird's index. RecycleEagle removes from each of them at that index,
        // so a list added here must be removed there as well.
        m_EagleShadowList.Add(shadowTran);
        m_FlyEagleList.Add(eagleTran);
        m_EagleStateList.Add(EagleState.Whole);
        m_CurEagle = eagleTran;
        m_CatchEagle = true;

        // The bird's name carries its tile serial.
        eagleTran.name = thisSerial.ToString();

        // ProcessEagle clears this flag again after its bird loop.
        m_BeCreated = true;

        if (m_Left)
        {
            AnimHero0Suit(HeroEnum.RightDrag);
            AnimHero1Suit(HeroEnum.RightDrag);
        }
        else
        {
            AnimHero0Suit(HeroEnum.LeftClimb);
            AnimHero1Suit(HeroEnum.LeftClimb);
        }

        m_OriginPosList.Add(eagleTran.localPosition);
        // A target of 0 means not yet chosen; on the bird's first frame ProcessEagle replaces it
        // with the left turning point.
        m_TargetPosList.Add(0f);
        // Because the start tick is random, each bird reaches its feather bursts and mirror flips
        // at its own time.
        int ranFrame = GlobalData.Instance.GetRanInt(0, m_FrameSingle);
        m_EagleFrameList.Add(ranFrame);
        m_EagleAnimTimeList.Add(0f);

        m_FlySpeedX.Add(0f);
        m_SpeedReverse.Add(1);
        m_EagleMoveX.Add(0f);

        // Only the newest bird counts as caught. The previous one loses the flag, so the fall
        // handling and tail of ProcessEagle follow just this bird.
        if (m_BeCaught.Count > 0)
        {
            m_BeCaught[m_BeCaught.Count - 1] = false;
        }
        m_BeCaught.Add(true);

        // startOrder is 1 when the draw is below 50 and 0 otherwise. It picks which of the two
        // wing frames shows first and, in the Naked stage, whether the bird rises or sinks on a
        // frame.
        int ranFraction = GlobalData.Instance.GetRanInt(0, m_iMaxRowNum);
        int startOrder = 0;
        if (ranFraction < 50)
        {
            startOrder = 1;
        }
        else
        {
            startOrder = 0;
        }
        m_EagleOrderList.Add(startOrder);

        m_EagleFlyTimer.Add(0f);
        // The total fly time is drawn once per bird and fixes when that bird changes state.
        int totalFlyTime = GlobalData.Instance.GetRanInt(m_MinTotalFly, m_MaxTotalFly);
        m_EagleTotalTime.Add(totalFlyTime);

        //初始化旋转
        m_RotDirec = GlobalData.Instance.GetRanInt(0, m_iMaxRowNum) > 50 ? 1 : -1;
        // Each of the three spins gets its own sign draw, where above 50 gives +1, and a magnitude
        // between m_FallRotMin and m_FallRotMax, in degrees added per frame during a fall.
        // m_EagleRot is a single field, so ProcessEagle and ProcessFallenEagle spin any falling
        // bird by the value the latest CreateEagle set.
        m_EagleRot = GlobalData.Instance.GetRanInt(m_FallRotMin, m_FallRotMax) * m_RotDirec;
        //hero0
        m_RotDirec = GlobalData.Instance.GetRanInt(0, m_iMaxRowNum) > 50 ? 1 : -1;
        m_Hero0Rot = GlobalData.Instance.GetRanInt(m_FallRotMin, m_FallRotMax) * m_RotDirec;
        //hero1
        m_RotDirec = GlobalData.Instance.GetRanInt(0, m_iMaxRowNum) > 50 ? 1 : -1;
        m_Hero1Rot = GlobalData.Instance.GetRanInt(m_FallRotMin, m_FallRotMax) * m_RotDirec;
    }

    /// <summary>
    /// description 处理鸟亲
    /// </summary>
    void ProcessEagle()
    {
        // Advances every flying bird by one frame and, while a bird is held, also the heroes,
        // their swing and the layout scroll. With no bird it returns at once, so none of the layer
        // reordering below happens either.
        if (m_FlyEagleList.Count == 0)
        {
            return;
        }

        // Reorders the layers each frame: the bird layer goes one slot under the heroes at
        // m_iUpperIndex, feathers one slot over them and idle birds at m_iLowerIndex. Setting one
        // sibling index shifts the others, so the order of these calls matters.
        m_IdleEagleParTran.SetSiblingIndex(m_iLowerIndex);
        m_HeroParentTran.SetSiblingIndex(m_iUpperIndex);
        m_EagleParent.SetSiblingIndex(m_iUpperIndex - 1);
        m_FeaParent.SetSiblingIndex(m_iUpperIndex + 1);

        List<Sprite> curEagleList = new List<Sprite>();
        float animOffset = 0f;
        // The sound follows the newest bird's state as stored on the previous frame, since the
        // loop below updates states only afterward. Each branch runs once per catch, through the
        // flags that SetRotParent sets.
        switch (m_EagleStateList[m_EagleStateList.Count - 1])
        {
            case EagleState.Whole:
                if (m_EaAudio00)
                {
                    // a0 is cleared only once DetectionAudio reports true for it.
                    if (m_AudioMgr.DetectionAudio(MusicType.a0))
                    {
                        m_EaAudio00 = false;
                    }
                }
                // The three Puteng sounds and Wa are stopped before Puteng01 starts looping, so
                // none from an earlier catch keeps playing beside it.
                if (m_EaAudio01)
                {
                    m_AudioMgr.StopConstMusic(MusicType.Puteng01);
                    m_AudioMgr.StopConstMusic(MusicType.Puteng02);
                    m_AudioMgr.StopConstMusic(MusicType.Puteng03);
                    m_AudioMgr.StopConstMusic(MusicType.Wa);
                    m_AudioMgr.PlayConstMusicLoop(MusicType.Puteng01);
                    m_EaAudio01 = false;
                }
                break;
            case EagleState.HalfNake:
                if (m_EaAudio02)
                {
                    m_AudioMgr.StopConstMusic(MusicType.Puteng01);
                    m_AudioMgr.PlayConstMusicLoop(MusicType.Puteng02);
                    m_EaAudio02 = false;
                }
                break;
            case EagleState.Naked:
                if (m_EaAudio03)
                {
                    m_AudioMgr.StopConstMusic(MusicType.Puteng02);
                    m_AudioMgr.PlayDynamicAudioByName(MusicType.Puteng03);
                    m_AudioMgr.PlayDynamicAudioByName(MusicType.Wa);
                    m_EaAudio03 = false;
                }
                break;
            default:
                break;
        }

        for (int i = 0; i < m_FlyEagleList.Count; i++)
        {
            // Once the catch is over, every bird drops its caught flag, so nothing below moves the
            // heroes or scrolls the layout for it.
            if (m_CatchEagle == false)
            {
                m_BeCaught[i] = false;
            }
            Transform thisEagle = m_FlyEagleList[i];
            Transform thisShadow = m_EagleShadowList[i];
            Image shadowImg = thisShadow.GetComponent<Image>();
            #region 鸟的状态
            // States come from the timer before this frame's increment. With total 10,
            // m_FirStateRate 0.4 and m_SecStateRate 0.3, the bird is Whole up to 4 s, HalfNake up
            // to 7 s, Naked up to 10 s and Fall after that.
            if (m_EagleFlyTimer[i] <= (m_EagleTotalTime[i] * m_FirStateRate))
            {
                m_EagleStateList[i] = EagleState.Whole;
            }
            else if (m_EagleFlyTimer[i] <= (m_EagleTotalTime[i] * (m_FirStateRate + m_SecStateRate)))
            {
                m_EagleStateList[i] = EagleState.HalfNake;
            }
            else if (m_EagleFlyTimer[i] <= m_EagleTotalTime[i])
            {
                m_EagleStateList[i] = EagleState.Naked;
            }
            else
            {
                m_EagleStateList[i] = EagleState.Fall;
            }
            EagleState eagleState = m_EagleStateList[i];
            #endregion

            Image thisImg = thisEagle.GetComponent<Image>();
            m_EagleFlyTimer[i] += Time.deltaTime;

            #region 动画
            if (eagleState != EagleState.Fall)
            {
                switch (eagleState) //动画组合
                {
                    case EagleState.Whole:
                        curEagleList = m_EagleList0;
                        animOffset = m_EagleOffset0;
                        break;
                    case EagleState.HalfNake:
                        curEagleList = m_EagleList1;
                        animOffset = m_EagleOffset1;
                        break;
                    case EagleState.Naked:
                        curEagleList = m_EagleList2;
                        animOffset = m_EagleOffset2;
                        break;
                    default:
                        break;
                }

                m_EagleAnimTimeList[i] += Time.deltaTime;
                if (m_EagleAnimTimeList[i] >= animOffset)
                {
                    // Feathers burst on every third tick of the frame counter, and the counter
                    // wraps at m_FrameSingle with a mirror flip. With m_FrameSingle 6 and a start
                    // of 0, bursts come at counts 0, 3 and 6; at 6 the count wraps to 0, bird and
                    // shadow flip, and the increment makes it 1, so a flip comes every 6 ticks.
                    if (m_EagleFrameList[i] % 3 == 0)
                    {
                        int featherNum = 0;
                        switch (eagleState)
                        {
                            case EagleState.Whole:
                                {
                                    featherNum = GlobalData.Instance.GetRanInt(m_MinFeaNum0, m_MaxFeaNum0);
                                    break;
                                }
                            case EagleState.HalfNake:
                                {
                                    featherNum = GlobalData.Instance.GetRanInt(m_MinFeaNum1, m_MaxFeaNum1);
                                    break;
                                }
                            case EagleState.Naked:
                                {
                                    featherNum = GlobalData.Instance.GetRanInt(m_MinFeaNum2, m_MaxFeaNum2);
                                    break;
                                }
                            default:
                                break;
                        }

                        for (int j = 0; j < featherNum; j++)
                        {
                            CreateFeather(thisEagle.localPosition);
                        }
                    }
                    if (m_EagleFrameList[i] >= m_FrameSingle)
                    {
                        m_EagleFrameList[i] -= m_FrameSingle;
                        // Negating x mirrors the bird, and y and z are set to 1.
                        thisEagle.localScale = new Vector3(-thisEagle.localScale.x, 1f, 1f);
                        thisShadow.localScale = thisEagle.localScale;
                    }
                    // The timer restarts at 0 instead of keeping the excess, so each wing frame
                    // lasts at least animOffset seconds.
                    m_EagleAnimTimeList[i] = 0f;
                    m_EagleOrderList[i] = (m_EagleOrderList[i] + 1) % 2;
                    m_EagleFrameList[i]++;
                }

                // The sprite is set every frame from the current stage list, so a stage change
                // shows at once, between ticks too.
                thisImg.sprite = curEagleList[m_EagleOrderList[i]];
                #endregion

                shadowImg.sprite = thisImg.sprite;

                // 0 is the unset marker from CreateEagle, and the first turning point is the one
                // to the left.
                if (m_TargetPosList[i] == 0f)
                {
                    m_TargetPosList[i] = m_OriginPosList[i].x - m_ShiftGrid * m_iNorWidth;
                }
                // The bird turns when it is within 20 units of its target, or when it reaches
                // m_MinLeftX or m_MaxRightX while heading that way. The target then swaps to the
                // other turning point and the speed starts again from 0. With origin x 300,
                // m_ShiftGrid 2 and m_iNorWidth 50, the bird shuttles between 200 and 400.
                if (Mathf.Abs(thisEagle.localPosition.x - m_TargetPosList[i]) <= 20f ||
                    (thisEagle.localPosition.x <= m_MinLeftX && m_TargetPosList[i] == (m_OriginPosList[i].x - m_ShiftGrid * m_iNorWidth)) //贴边
                    || (thisEagle.localPosition.x >= m_MaxRightX && m_TargetPosList[i] == (m_OriginPosList[i].x + m_ShiftGrid * m_iNorWidth))) //贴边
                {
                    if (m_TargetPosList[i] == m_OriginPosList[i].x + m_ShiftGrid * m_iNorWidth)
                    {
                        m_TargetPosList[i] = m_OriginPosList[i].x - m_ShiftGrid * m_iNorWidth;
                    }
                    else
                    {
                        m_TargetPosList[i] = m_OriginPosList[i].x + m_ShiftGrid * m_iNorWidth;
                    }
                    m_FlySpeedX[i] = 0f;
                }

                float eagleSpeed = 0f;
                switch (eagleState)
                {
                    case EagleState.Whole:
                        eagleSpeed = m_TotalSpeed0;
                        break;
                    case EagleState.HalfNake:
                        eagleSpeed = m_TotalSpeed1;
                        break;
                    case EagleState.Naked:
                        eagleSpeed = m_TotalSpeed2;
                        break;
                    default:
                        break;
                }
                // m_SpeedReverse is negated every frame while the bird is within m_ShiftGrid*m_iNorWidth
                // of its start, which makes the Lerp alternate between speeding up and slowing
                // down.
                if (m_BeCaught[i] && eagleState != EagleState.Naked && m_CatchEagle)
                {
                    // Both distance bands flip the sign, so within m_ShiftGrid*m_iNorWidth of the
                    // origin it alternates each frame, and beyond that it keeps its last value.
                    // Lerp by m_SpeedChange moves m_FlySpeedX that fraction of the way toward the
                    // stage speed or toward 0. With m_SpeedChange 0.1 and stage speed 5, one
                    // rising frame takes 0 to 0.5. The bird then steps at most m_FlySpeedX units
                    // per frame, with no time scaling.
                    m_EagleMoveX[i] = Mathf.Abs(thisEagle.localPosition.x - m_OriginPosList[i].x);
                    if (m_EagleMoveX[i] < (m_ShiftGrid * m_iNorWidth / 2f))
                    {
                        m_SpeedReverse[i] = -m_SpeedReverse[i];
                    }
                    else if (m_EagleMoveX[i] < (m_ShiftGrid * m_iNorWidth))
                    {
                        m_SpeedReverse[i] = -m_SpeedReverse[i];
                    }
                    if (m_SpeedReverse[i] == 1)
                    {
                        m_FlySpeedX[i] = Mathf.Lerp(m_FlySpeedX[i], eagleSpeed, m_SpeedChange);
                    }
                    else
                    {
                        m_FlySpeedX[i] = Mathf.Lerp(m_FlySpeedX[i], 0f, m_SpeedChange);
                    }

                    // The layout's own transform drifts 0.5 units per frame toward minus the
                    // bird's origin x.
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition,
                                     new Vector3(-m_OriginPosList[i].x, transform.localPosition.y), 0.5f);
                    thisEagle.localPosition = Vector3.MoveTowards(thisEagle.localPosition,
                                    new Vector3(m_TargetPosList[i], thisEagle.localPosition.y, 0f), m_FlySpeedX[i]);
                }
                // Naked birds bob, because MoveTowards stops at its target. On wing frame 1 a bird
                // rises by the smaller of m_EagleUpSpeed and the stage speed, and on frame 0 it
                // sinks by the smaller of their halves. With m_EagleUpSpeed 3 and stage speed 2
                // that is up 2, then down 1; the other stages only rise.
                if (eagleState == EagleState.Naked)
                {
                    if (m_EagleOrderList[i] == 1)
                    {
                        thisEagle.localPosition = Vector3.MoveTowards(thisEagle.localPosition,
                        new Vector3(thisEagle.localPosition.x, thisEagle.localPosition.y + m_EagleUpSpeed, 0f), eagleSpeed);
                    }
                    else
                    {
                        thisEagle.localPosition = Vector3.MoveTowards(thisEagle.localPosition,
                        new Vector3(thisEagle.localPosition.x, thisEagle.localPosition.y - m_EagleUpSpeed * 0.5f, 0f), eagleSpeed * 0.5f);
                    }
                }
                else
                {
                    thisEagle.localPosition = Vector3.MoveTowards(thisEagle.localPosition,
                        new Vector3(thisEagle.localPosition.x, thisEagle.localPosition.y + m_EagleUpSpeed, 0f), eagleSpeed);
                }

                thisShadow.localPosition = thisEagle.localPosition + m_ShadowOffset;

                // After the drift above, the layout x is held between -595 and m_MaxLimit.
                if (transform.localPosition.x > m_MaxLimit)
                {
                    transform.localPosition = new Vector2(m_MaxLimit, transform.localPosition.y);
                }
                if (transform.localPosition.x < -595f)
                {
                    transform.localPosition = new Vector2(-595f, transform.localPosition.y);
                }
            }
            else
            {
                // A falling bird drops until its world y is at or below 0. It uses m_TotalSpeed0
                // whatever stage it came from, and unlike the rise its drop is scaled by
                // Time.deltaTime.
                if (thisEagle.position.y > 0f)
                {
                    thisImg.sprite = m_FallEagle;
                    thisEagle.localPosition -= new Vector3(0f, m_EagleDownSpeed * Time.deltaTime * m_TotalSpeed0);

                    // Heroes riding a falling bird are unparented every frame and placed at fixed
                    // offsets below it, so they fall along with it.
                    if (m_CatchEagle && m_BeCaught[i])
                    {
                        UnParentRot();
                        m_Hero0Tran.localPosition = thisEagle.localPosition - new Vector3(m_UpHeroOffsetX, m_UpHeroOffsetY);
                        m_Hero1Tran.localPosition = m_Hero0Tran.localPosition - new Vector3(m_DownHeroOffsetX, m_DownHeroOffsetY);
                    }
                    thisEagle.Rotate(Vector3.forward, m_EagleRot);
                    thisShadow.localPosition = thisEagle.localPosition + m_ShadowOffset;
                    thisShadow.localRotation = thisEagle.localRotation;

                    if (m_CatchEagle && m_BeCaught[i])
                    {
                        AnimHero0Suit(HeroEnum.Nor);
                        AnimHero1Suit(HeroEnum.Nor);
                        m_Hero0Tran.Rotate(Vector3.forward, m_Hero0Rot);
                        m_Hero1Tran.Rotate(Vector3.forward, m_Hero1Rot);
                    }
                }
                else
                {
                    // Reaching the bottom while held ends the run: the cliff and restart show and
                    // the catch ends. The bird is recycled either way.
                    if (m_CatchEagle && m_BeCaught[i])
                    {
                        m_UICtrl.ShowCliff();
                        ShowRestart();
                        m_CatchEagle = false;
                    }
                    RecycleEagle(thisEagle, i);
                    // RecycleEagle shifts every list down at index i, so the method returns here,
                    // and the remaining birds and the tail wait for the next frame.
                    return;
                }
            }
        }
        // The tail handles only the newest bird, the one CreateEagle marked as caught.
        EagleState lastEagleState = m_EagleStateList[m_EagleStateList.Count - 1];
        if (m_BeCreated)
        {
            m_BeCreated = false;
        }
        // While the heroes hang from the newest bird, the pivot follows m_CurEagle and the hero
        // shadows copy the heroes' world position and rotation.
        if (m_CatchEagle && m_BeCaught[m_BeCaught.Count - 1])
        {
            m_RotPoint0.localPosition = m_CurEagle.localPosition + new Vector3(0f, -80f);
            m_Shadow0Tran.position = m_Hero0Tran.position + m_ShadowOffset;
            m_Shadow1Tran.position = m_Hero1Tran.position + m_ShadowOffset;
            m_Shadow0Tran.rotation = m_Hero0Tran.rotation;
            m_Shadow1Tran.rotation = m_Hero1Tran.rotation;
            // The hanging pose is set again every frame: m_Left picks the mirrored offsets, and
            // the controlled hero takes the (56,-130) or (-60,-120) slot. Only the pivots' angles
            // carry the swing.
            if (lastEagleState != EagleState.Fall)
            {
                if (m_Left)
                {
                    if (m_Hero0Ctrled)
                    {
                        m_Hero0Tran.localPosition = new Vector3(56f, -130f);
                        m_RotPoint1.localPosition = new Vector3(16f, -37f);
                        m_Hero1Tran.localPosition = new Vector3(50f, -100f);
                    }
                    else
                    {
                        m_Hero1Tran.localPosition = new Vector3(56f, -130f);
                        m_RotPoint1.localPosition = new Vector3(16f, -37f);
                        m_Hero0Tran.localPosition = new Vector3(50f, -100f);
                    }
                }
                else
                {
                    if (m_Hero0Ctrled)
                    {
                        m_Hero0Tran.localPosition = new Vector3(-60f, -120f);
                        m_RotPoint1.localPosition = new Vector3(-16f, -37f);
                        m_Hero1Tran.localPosition = new Vector3(-55f, -105f);
                    }
                    else
                    {
                        m_Hero1Tran.localPosition = new Vector3(-60f, -120f);
                        m_RotPoint1.localPosition = new Vector3(-16f, -37f);
                        m_Hero0Tran.localPosition = new Vector3(-55f, -105f);
                    }
                }

                // Both pivots swing back and forth while the bird is Whole or HalfNake. Each speed
                // changes sign after a quarter of its period on the first leg, then after every
                // full period. With m_RotTime0 2, pivot 0 turns one way for 0.5 s and then
                // reverses every 2 s. The angles step per frame, not per second.
                if (lastEagleState != EagleState.Naked)
                {
                    m_RotTimer0 += Time.deltaTime;
                    if (m_FirstRot0)
                    {
                        if (m_RotTimer0 >= m_RotTime0 / 4f)
                        {
                            m_RotTimer0 = 0f;
                            m_RotSpeed0 = -m_RotSpeed0;
                            m_FirstRot0 = false;
                        }
                    }
                    else
                    {
                        if (m_RotTimer0 >= m_RotTime0)
                        {
                            m_RotTimer0 = 0f;
                            m_RotSpeed0 = -m_RotSpeed0;
                        }
                    }

                    m_RotTimer1 += Time.deltaTime;
                    if (m_FirstRot1)
                    {
                        if (m_RotTimer1 >= m_RotTime1 / 4f)
                        {
                            m_RotTimer1 = 0f;
                            m_RotSpeed1 = -m_RotSpeed1;
                            m_FirstRot1 = false;
                        }
                    }
                    else
                    {
                        if (m_RotTimer1 >= m_RotTime1)
                        {
                            m_RotTimer1 = 0f;
                            m_RotSpeed1 = -m_RotSpeed1;
                        }
                    }
                    switch (lastEagleState)
                    {
                        case EagleState.Whole:
                            // In Whole the upper pivot's step is scaled by m_MinFlyTime and the
                            // lower one's by 1.2; in HalfNake both use the bare speeds.
                            m_RotPoint0.localEulerAngles += new Vector3(0f, 0f, m_MinFlyTime * m_RotSpeed0);
                            m_RotPoint1.localEulerAngles += new Vector3(0f, 0f, 1.2f * m_RotSpeed1);
                            break;
                        case EagleState.HalfNake:
                            m_RotPoint0.localEulerAngles += new Vector3(0f, 0f, m_RotSpeed0);
                            m_RotPoint1.localEulerAngles += new Vector3(0f, 0f, m_RotSpeed1);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // A Naked bird holds both pivots straight.
                    m_RotPoint0.localRotation = Quaternion.identity;
                    m_RotPoint1.localRotation = Quaternion.identity;
                }
                // m_EagleMoveY adds the bird's rise since the last frame, measured from
                // m_EagleFlyOriginPos. Each time it reaches m_iNorHeight it resets to 0, dropping
                // any overshoot, and one upper row is shown. m_UpGrid then counts the whole rows
                // risen and m_RefreshGrid the rows shown; with a rise of 250 and m_iNorHeight 100,
                // m_UpGrid is 2.
                m_EagleMoveY += (m_CurEagle.localPosition - m_EagleFlyOriginPos).y - m_EagleLastMoveY;
                if (m_EagleMoveY >= m_iNorHeight) //抓鸟上升网格
                {
                    m_EagleMoveY = 0;

                    ShowUpperGrid(); //露出上层

                    m_RefreshGrid++;    //生成 + 1

                    m_UpGrid = (int)(m_CurEagle.localPosition - m_EagleFlyOriginPos).y / m_iNorHeight; //抓取块数

                    // When rows risen and rows shown differ, and the gap differs from the last one
                    // recorded, a positive gap shows one extra row and a negative one adds to
                    // m_iNotMovingLines. The early return skips this frame's vertical scroll.
                    if (m_LastWaitTime != (m_UpGrid - m_RefreshGrid) && m_UpGrid != m_RefreshGrid)
                    {
                        m_LastWaitTime = m_UpGrid - m_RefreshGrid;
                        if (m_LastWaitTime > 0)
                        {
                            ShowUpperGrid();//隐藏块 等待刷新的块数 > 0
                        }
                        else if (m_LastWaitTime < 0)
                        {
                            m_iNotMovingLines++;
                        }

                        m_EagleLastMoveY = (m_CurEagle.localPosition - m_EagleFlyOriginPos).y;
                        return;
                    }
                }
                m_EagleLastMoveY = (m_CurEagle.localPosition - m_EagleFlyOriginPos).y;
                // Setting y to m_TranOriginPos minus the rise moves the layout down by as far as
                // the bird has climbed.
                transform.localPosition = new Vector2(transform.localPosition.x, (m_TranOriginPos - (m_CurEagle.localPosition - m_EagleFlyOriginPos)).y);
            }
        }
    }


    /// <summary>
    /// description 处理掉落的鸟
    /// </summary>
    void ProcessFallenEagle()
    {
        // Drops and spins the single m_FallenEagle, which is kept apart from the flying lists,
        // until its world y reaches 0, then hides it and its shadow. It does not go back onto the
        // recycle stacks, and it spins by the shared m_EagleRot.
        if (m_FallenEagle.position.y > 0f)
        {
            m_FallenEagle.localPosition -= new Vector3(0f, m_EagleDownSpeed * Time.deltaTime * m_TotalSpeed0);
            m_FallenEagle.Rotate(Vector3.forward, m_EagleRot);
            m_FallenShadow.localPosition = m_FallenEagle.localPosition + m_ShadowOffset;
            m_FallenShadow.localRotation = m_FallenEagle.localRotation;
        }
        else
        {
            m_FallenEagle.gameObject.SetActive(false);
            m_FallenShadow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// description 创建羽毛
    /// </summary>
    void CreateFeather(Vector3 pos)
    {
        // Spawns one feather at pos, which ProcessFeather then sways, drops and fades.
        Transform feaTran = null;
        // Feathers come from their recycle stack first, like the birds.
        if (m_FeaRecList.Count > 0)
        {
            feaTran = m_FeaRecList[m_FeaRecList.Count - 1];
            m_FeaRecList.RemoveAt(m_FeaRecList.Count - 1);
        }
        else
        {
            feaTran = Instantiate(m_FeaPrefab);
            feaTran.SetParent(m_FeaParent);
            feaTran.localScale = Vector2.one;
        }
        feaTran.localPosition = pos;
        // The random sprite index also starts the feather's frame cycle. The colour goes back to
        // opaque white because a pooled feather was hidden at or below m_MinFeaAlpha.
        int ranOrder = GlobalData.Instance.GetRanInt(0, m_FeatherList.Count);
        Image feaImg = feaTran.GetComponent<Image>();
        feaImg.sprite = m_FeatherList[ranOrder];
        feaImg.color = Color.white;
        feaTran.gameObject.SetActive(true);
        // The first sway goes left or right at even odds.
        int ranReverse = GlobalData.Instance.GetRanInt(0, m_iMaxRowNum) < 50 ? 1 : -1;
        // The feather lists are parallel like the bird lists: every add and remove touches all.
        m_FeaTranList.Add(feaTran);
        m_FeaOriginX.Add(pos.x);
        m_FeaReverse.Add(ranReverse);
        m_FeaTargetList.Add(pos.x + ranReverse * m_FeaShift);
        m_FeaOrderList.Add(ranOrder);
        m_FeaAnimList.Add(0f);
        m_FeaAlphaList.Add(1f);
    }

    /// <summary>
    /// description 处理羽毛
    /// </summary>
    void ProcessFeather()
    {
        // Moves, animates and fades every live feather once per call, and returns spent ones to
        // m_FeaRecList.
        for (int i = 0; i < m_FeaTranList.Count; i++)
        {
            Transform feaTran = m_FeaTranList[i];
            Image feaImg = feaTran.GetComponent<Image>();
            // The feather swings between m_FeaShift left and right of its origin while it falls.
            if (Mathf.Abs(feaTran.localPosition.x - m_FeaTargetList[i]) < 1f)
            {
                m_FeaReverse[i] = -m_FeaReverse[i];
                m_FeaTargetList[i] = m_FeaOriginX[i] + m_FeaReverse[i] * m_FeaShift;
            }
            // The sideways speed is m_FeaShift*m_FeaTotalSpeed units per second, so the first leg
            // from origin to one side takes 1/m_FeaTotalSpeed seconds and each side-to-side leg
            // twice that. The 1-unit window above catches the arrival.
            feaTran.localPosition = Vector3.MoveTowards(feaTran.localPosition,
                new Vector3(m_FeaTargetList[i], feaTran.localPosition.y, 0f), m_FeaShift * m_FeaTotalSpeed * Time.deltaTime);
            // The fall speed is scaled by the same ratio.
            feaTran.localPosition -= new Vector3(0f, m_FeaVerSpeed * m_FeaTotalSpeed * Time.deltaTime);

            m_FeaAnimList[i] += Time.deltaTime;
            if (m_FeaAnimList[i] >= m_FeaAnimOffset)
            {
                m_FeaAnimList[i] = 0f;
                // Frames cycle through all feather sprites, starting from the random one.
                m_FeaOrderList[i] = (m_FeaOrderList[i] + 1) % m_FeatherList.Count;
                feaImg.sprite = m_FeatherList[m_FeaOrderList[i]];
            }

            // The alpha drops by m_FeaAlphaChange every frame; at m_MinFeaAlpha the feather goes
            // back to the pool.
            m_FeaAlphaList[i] -= m_FeaAlphaChange;
            // With m_FeaAlphaChange 0.02 and m_MinFeaAlpha 0, a feather lasts about 50 frames, so
            // its life in seconds depends on the frame rate.
            feaImg.color = new Color(1f, 1f, 1f, m_FeaAlphaList[i]);
            if (m_FeaAlphaList[i] <= m_MinFeaAlpha)
            {
                feaTran.gameObject.SetActive(false);
                m_FeaRecList.Add(feaTran);
                m_FeaTranList.RemoveAt(i);
                m_FeaOriginX.RemoveAt(i);
                m_FeaReverse.RemoveAt(i);
                m_FeaTargetList.RemoveAt(i);
                m_FeaOrderList.RemoveAt(i);
                m_FeaAnimList.RemoveAt(i);
                m_FeaAlphaList.RemoveAt(i);
                // Stepping i back re-checks the feather that moved into slot i after the removals.
                i--;
            }
        }
    }

    /// <summary>
    /// description 回收鸟
    /// </summary>
    void RecycleEagle(Transform eagle, int index)
    {
        // Hides the bird and shadow at index and pushes them onto the recycle stacks that
        // CreateEagle pops from. It then removes index from all fourteen per-bird lists so they
        // stay aligned.
        Transform shadow = m_EagleShadowList[index];
        // CreateEagle reuses a recycled bird as it is, so its fall spin and mirroring are undone
        // here.
        eagle.localRotation = Quaternion.identity;
        eagle.localScale = Vector3.one;
        shadow.localRotation = Quaternion.identity;
        shadow.localScale = Vector3.one;
        eagle.gameObject.SetActive(false);
        shadow.gameObject.SetActive(false);
        m_RecycleEagle.Add(eagle);
        m_RecycleShadowList.Add(shadow);

        m_EagleShadowList.RemoveAt(index);
        m_FlyEagleList.RemoveAt(index);
        m_EagleStateList.RemoveAt(index);
        m_OriginPosList.RemoveAt(index);
        m_TargetPosList.RemoveAt(index);
        m_EagleFrameList.RemoveAt(index);
        m_EagleAnimTimeList.RemoveAt(index);
        m_FlySpeedX.RemoveAt(index);
        m_SpeedReverse.RemoveAt(index);
        m_EagleMoveX.RemoveAt(index);
        m_BeCaught.RemoveAt(index);
        m_EagleOrderList.RemoveAt(index);
        m_EagleFlyTimer.RemoveAt(index);
        m_EagleTotalTime.RemoveAt(index);

        // m_CurEagle is cleared only when it pointed at this bird, since ProcessEagle's tail reads
        // it while a catch is active.
        if (m_CurEagle == eagle)
        {
            m_CurEagle = null;
        }
    }

    /// <summary>
    /// description 人物落地
    /// </summary>
    void HeroLand()
    {
        // Ends a ride with the heroes standing on tiles. The swing chain is taken apart first, so
        // the tile search below reads hero positions under m_HeroParentTran rather than under the
        // pivots.
        UnParentRot();
        // The bird lets go: it flies on uncaught, and with m_CurEagle cleared neither
        // ProcessEagle nor Update moves the heroes or arms m_CanLand again before SetCatchFalse
        // runs.
        m_BeCaught[m_BeCaught.Count - 1] = false;
        m_CurEagle = null;
        m_Hero0Tran.localRotation = Quaternion.identity;
        m_Hero1Tran.localRotation = Quaternion.identity;

        // Rows were recycled during the flight, so the controlled hero takes the nearest tile
        // still in m_GridMap whose tile ahead, one row on and one column toward the layout's
        // side, is there for the other hero.
        Transform ctrledTran = m_Hero0Ctrled ? m_Hero0Tran : m_Hero1Tran;
        // iAhead is the serial step to the partner tile: m_iMaxRowNum-1 for RightBehind and
        // m_iMaxRowNum+1 otherwise. With m_iMaxRowNum 5 and RightBehind, tile 12 qualifies only if
        // tile 16 exists, and the heroes then get 12 and 16.
        int iAhead = m_LayoutType == LayoutType.RightBehind ? m_iMaxRowNum - 1 : m_iMaxRowNum + 1;
        int iLandSerial = -1;
        float fMinDis = 0f;
        foreach (KeyValuePair<int, Transform> grid in m_GridMap)
        {
            Vector3 disVec = grid.Value.localPosition - ctrledTran.localPosition;
            // Distance is the sum of the x and y gaps. The first qualifying tile is taken and only
            // a strictly nearer one replaces it, so a tie keeps the tile met earlier in dictionary
            // order.
            float fDis = Mathf.Abs(disVec.x) + Mathf.Abs(disVec.y);
            if (m_GridMap.ContainsKey(grid.Key + iAhead) && (iLandSerial < 0 || fDis < fMinDis))
            {
                iLandSerial = grid.Key;
                fMinDis = fDis;
            }
        }
        // At least one qualifying tile is needed; with none, iLandSerial stays -1 and the lookups
        // below use serial -1 and its partner.
        if (m_Hero0Ctrled)
        {
            m_iHero0Serial = iLandSerial;
            m_iHero1Serial = iLandSerial + iAhead;
        }
        else
        {
            m_iHero1Serial = iLandSerial;
            m_iHero0Serial = iLandSerial + iAhead;
        }
        m_Hero0Tran.localPosition = m_GridMap[m_iHero0Serial].localPosition;
        m_Hero1Tran.localPosition = m_GridMap[m_iHero1Serial].localPosition;
        // The shadows go back to their standing offset m_ShaOriVec, not the m_ShadowOffset used in
        // flight, and lose the flight tilt.
        m_Shadow0Tran.localPosition = m_Hero0Tran.localPosition + m_ShaOriVec;
        m_Shadow1Tran.localPosition = m_Hero1Tran.localPosition + m_ShaOriVec;
        m_Shadow0Tran.localRotation = Quaternion.identity;
        m_Shadow1Tran.localRotation = Quaternion.identity;
        AnimHero0Suit(HeroEnum.Nor);
        AnimHero1Suit(HeroEnum.Nor);

        // The climb counters start again from zero for the next ride.
        m_EagleMoveY = 0f;
        m_EagleLastMoveY = 0f;
        m_UpGrid = 0;
        m_RefreshGrid = 0;
        m_LastWaitTime = 0;

        // m_CatchEagle is still set here, so a nest under the hero knocks its bird down and a bare
        // hero ends the run.
        GetClothesAfterMove(m_Hero0Ctrled);
    }

    /// <summary>
    /// description 延迟一帧取消抓取
    /// </summary>
    IEnumerator SetCatchFalse()
    {
        // One frame later, so the release of the landing touch is not read as a tap.
        yield return null;
        // From here ProcessEagle clears every bird's caught flag and SetRotParent stops rebuilding
        // the chain.
        m_CatchEagle = false;
    }
    #endregion

    /// <summary>
    /// description 掉落衣服拉伸
    /// </summary>
    void ClotheStretch()
    {
        // Plays a one-off stretch on m_StretchClotheTran and then lets it go; with no target set
        // it does nothing.
        if (m_StretchClotheTran == null)
        {
            return;
        }
        // The dropped piece grows to m_fStretchScale, shrinks to m_fShrinkScale, then settles at 1.
        m_fStretchCurT += Time.deltaTime;
        if (m_fStretchCurT < m_fStretchTime)
        {
            // With m_fStretchTime 0.2 and m_fStretchScale 1.2, the scale is 1.1 at 0.1 s.
            m_StretchClotheTran.localScale = Vector3.Lerp(Vector3.one, new Vector3(m_fStretchScale, m_fStretchScale, 1f), m_fStretchCurT / m_fStretchTime);
        }
        else if (m_fStretchCurT < m_fStretchTime + m_fShrinkTime)
        {
            // With m_fShrinkTime 0.1 and m_fShrinkScale 0.9, the scale is 1.05 at 0.25 s, halfway
            // from 1.2 to 0.9.
            m_StretchClotheTran.localScale = Vector3.Lerp(new Vector3(m_fStretchScale, m_fStretchScale, 1f),
                new Vector3(m_fShrinkScale, m_fShrinkScale, 1f), (m_fStretchCurT - m_fStretchTime) / m_fShrinkTime);
        }
        else
        {
            // The last frame snaps to 1 from wherever the shrink ended and clears the target and
            // timer, so a later piece starts from zero.
            m_StretchClotheTran.localScale = Vector3.one;
            m_StretchClotheTran = null;
            m_fStretchCurT = 0f;
        }
    }
}
