/*
 * Moves UI objects along cubic Bézier curves, one task per Transform. AddTaskToBezier builds a
 * task: its duration comes from the settings and its two control points are the quarter and
 * three-quarter points of the straight path, both shifted by a per-type offset. Each frame, Update
 * advances every task. It moves the object, and for the swap and exchange types it also spins,
 * scales and offsets a shadow object. When a task's time runs out, Update snaps the object to its
 * destination, notifies LayoutCtrl or chains a StraightCtrl move, and drops the task. The enum
 * order carries meaning: values below HeroGetClothe0 use a shadow and rotation, and the five
 * HeroGetClothe values use neither.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 有5个ENUM是没有倒影的
/// </summary>
public enum BezierEnum
{
    ClockStraight,
    ClockSlash,
    UnCloStraight,
    UnCloSlash,
    LeftUpEx,
    LeftDownEx,
    RightUpEx,
    RightDownEx,
    StraightUpEx,
    StraightDownEx,
    HeroGetClothe0,
    HeroGetClothe1,
    HeroGetClothe2,
    HeroGetClothe3,
    HeroGetClothe4
}

public class BezierTask
{
    public Vector3 SourVec;
    public Vector3 DestVec;
    public Vector3 Ctrl0Vec ;
    public Vector3 Ctrl1Vec;
    public float fTotalTime;
    public float fUsedTime;
    public BezierEnum BeziType;
    public Vector3 DestRota;
    public bool Drag2b;
    public bool Drag3b;
    public Transform ShadowTran ;
    public Vector3 ShaRelaVec;
    public Vector3 LastVecForStraight;
}


public class BezierCtrl : MonoBehaviour {

    private LayoutCtrl m_LayoutCtrl;
    private StraightCtrl m_StraightCtrl;

    

    /// <summary>
    /// Keyed by the moving Transform. Adding a task for a Transform that already has one replaces
    /// it, and the new task starts from zero time.
    /// </summary>
    private Dictionary<Transform, BezierTask> m_BezierTask  = new Dictionary<Transform, BezierTask>();



    /// <summary>
    /// Duration of every HeroGetClothe move. HeroGetClothe1 also passes it as the last argument of
    /// the StraightCtrl task it chains.
    /// </summary>
    private const float m_fClotheShowT = 0.3f;

    /// <summary>
    /// Euler z targets in degrees, reached by the end of the move: 360 is one full turn, 720 is two
    /// and 1080 is three. The sign picks the turning direction.
    /// </summary>
    private Vector3 m_ExchangeDest = new Vector3(0, 0, -360);
    private Vector3 m_ClockStraightDest = new Vector3(0, 0, -720);
    private Vector3 m_ClockSlashDest = new Vector3(0, 0, -1080);
    private Vector3 m_UnclockStraightDest = new Vector3(0, 0, 720 );
    private Vector3 m_UnClockSlashDest = new Vector3(0, 0, 1080 );
    private Vector3 m_NorRota = new Vector3(0, 0, 0 );


    private Vector3 m_NorScale = new Vector3(1, 1, 1);
    /// <summary>
    /// The object grows to this scale at the midpoint of the move and shrinks back to m_NorScale by
    /// the end.
    /// </summary>
    private Vector3 m_BigScale = new Vector3(1.34f, 1.34f, 1);

    /// <summary>
    /// Resting shadow offset. It is added on every frame and is also where the shadow is left when
    /// the task ends.
    /// </summary>
    private Vector3 m_ShaOriVec = new Vector3(1, -8, 0);
    /// <summary>
    /// Extra shadow offsets at the peak of the move, scaled by the same 0→1→0 factor as the size.
    /// </summary>
    private Vector3 m_ShaStraightVec = new Vector3(100, -100, 0);
    private Vector3 m_ShaSlashVec = new Vector3(120, -120, 0);
    private Vector3 m_ShaExcVec = new Vector3(70, -70, 0);

    /// <summary>
    /// Defaults only; Start replaces all three from GlobalData settings.
    /// </summary>
    private float m_HeroStrTime = 0.7f;
    private float m_HeroSlashTime = 0.8f;
    private float m_HeroExTime = 0.5f;

    /// <summary>
    /// Offsets applied to both control points in GetHeroCtrl. Larger values bow the path further
    /// off the straight line.
    /// </summary>
    private float m_SlashLength = 50;//右上斜的分量是50 右下斜的分量是50
    private float m_StraightLength = 40;

    private float m_SlashExLength = 100;//右上斜100 右下斜 100

    /// <summary>
    /// Seconds into a swap move after which ChangeAnotherHero(1) and ChangeAnotherHero(2) fire.
    /// </summary>
    private float m_Drag2T = 0.1f;
    private float m_Drag3T = 0.2f;

  
    /// <summary>
    /// Control point offsets for HeroGetClothe1, 0, 3 and 4. HeroGetClothe2 uses unshifted control
    /// points, so its path stays a straight line.
    /// </summary>
    private float m_fGetCloCtrl1X = -30;
    private float m_fGetCloCtrl1Y = 70;

    private float m_fGetCloCtrl0X = -50;
    private float m_fGetCloCtrl0Y = 60;

    private float m_fGetCloCtrl3X = 50;
    private float m_fGetCloCtrl3Y = 60;

    private float m_fGetCloCtrl4X = 30;
    private float m_fGetCloCtrl4Y = 70;

    /// <summary>
    /// Expects LayoutCtrl and StraightCtrl on the same GameObject; Update calls into both when
    /// tasks finish.
    /// </summary>
    void Start()
    {
        m_LayoutCtrl = GetComponent<LayoutCtrl>();
        m_StraightCtrl = GetComponent<StraightCtrl>();
        m_HeroStrTime = GlobalData.Instance.m_SettingInfo.HeroStraightTime;
        m_HeroSlashTime = GlobalData.Instance.m_SettingInfo.HeroSlashTime;
        m_HeroExTime = GlobalData.Instance.m_SettingInfo.HeroExchangeTime;
     

    }


    /// <summary>
    /// LastVec is read only by the HeroGetClothe completions, as the end point of the chained
    /// StraightCtrl move. For types below HeroGetClothe0, ShadowTran must be non-null because it is
    /// used immediately.
    /// </summary>
    public void AddTaskToBezier(Transform tran, Vector3 SourVec, Vector3 DestVec, BezierEnum BeziType, Transform ShadowTran, Vector3 LastVec = default(Vector3))
    {
        BezierTask task = new BezierTask();
        task.SourVec = SourVec;
        task.DestVec = DestVec;
        task.fTotalTime = GetBezierTime(BeziType);
        task.fUsedTime = 0;
        task.BeziType = BeziType;
        task.Drag2b = false;
        task.Drag3b = false;
        task.LastVecForStraight = LastVec;

       // Example: a source at (0,0) and a destination at (0,200) give base points (0,50) and
       // (0,150). ClockStraight shifts both by -40 in x, and at t = 0.5 the curve reaches
       // (-30,100).
       Vector3 BaseCtrl0Vec = Vector3.Lerp(SourVec, DestVec, 0.25f);
       Vector3 BaseCtrl1Vec = Vector3.Lerp(SourVec, DestVec, 0.75f);

       GetHeroCtrl(BaseCtrl0Vec, BaseCtrl1Vec, ref task.Ctrl0Vec, ref task.Ctrl1Vec, BeziType);


        // Only the types that use a shadow store it. The shadow starts on top of the object and
        // becomes visible.
        if (BeziType < BezierEnum.HeroGetClothe0)
        {
            task.ShadowTran = ShadowTran;
            ShadowTran.localPosition = tran.localPosition;
            ShadowTran.gameObject.SetActive(true);
        }
        switch (BeziType)
        {
            case BezierEnum.ClockStraight:
                // The shadow moves to the end of the sibling order first and the object after it,
                // so the object draws above its shadow and both draw above the other siblings.
                ShadowTran.SetAsLastSibling();
                tran.SetAsLastSibling();
                task.DestRota = m_ClockStraightDest;
                task.ShaRelaVec = m_ShaStraightVec;
                break;
            case BezierEnum.ClockSlash:
                ShadowTran.SetAsLastSibling();
                tran.SetAsLastSibling();
                task.DestRota = m_ClockSlashDest;
                task.ShaRelaVec = m_ShaSlashVec;
                break;
            case BezierEnum.UnCloStraight:
                ShadowTran.SetAsLastSibling();
                tran.SetAsLastSibling();
                task.DestRota = m_UnclockStraightDest;
                task.ShaRelaVec = m_ShaStraightVec;
                break;
            case BezierEnum.UnCloSlash:
                ShadowTran.SetAsLastSibling();
                tran.SetAsLastSibling();
                task.DestRota = m_UnClockSlashDest;
                task.ShaRelaVec = m_ShaSlashVec;
                break;
            case BezierEnum.LeftUpEx:
            case BezierEnum.LeftDownEx:
            case BezierEnum.RightUpEx:
            case BezierEnum.RightDownEx:
            case BezierEnum.StraightUpEx:
            case BezierEnum.StraightDownEx:
                // The exchange types keep their current sibling order and all share one turn and
                // one shadow offset.
                task.DestRota = m_ExchangeDest;
                task.ShaRelaVec = m_ShaExcVec;
                break;
            // HeroGetClothe tasks keep a zero DestRota and ShaRelaVec; Update never reads either
            // for them.
            default:
                break;
        }
        m_BezierTask[tran] = task;
    }
 

    /// <summary>
    /// A type not listed returns 0, and a task with zero duration completes on its first Update.
    /// </summary>
    private float GetBezierTime(BezierEnum BeziType)
    {
        float fTime = 0;
        switch (BeziType)
        {
            case BezierEnum.ClockStraight:
                fTime = m_HeroStrTime;
                break;
            case BezierEnum.ClockSlash:
                fTime = m_HeroSlashTime;
                break;
            case BezierEnum.UnCloStraight:
                fTime = m_HeroStrTime;
                break;
            case BezierEnum.UnCloSlash:
                fTime = m_HeroSlashTime;
                break;
            case BezierEnum.LeftUpEx:
            case BezierEnum.LeftDownEx:
            case BezierEnum.RightUpEx:
            case BezierEnum.RightDownEx:
            case BezierEnum.StraightUpEx:
            case BezierEnum.StraightDownEx:
                fTime = m_HeroExTime;
                break;
            case BezierEnum.HeroGetClothe0:
            case BezierEnum.HeroGetClothe1:
            case BezierEnum.HeroGetClothe2:
            case BezierEnum.HeroGetClothe3:
            case BezierEnum.HeroGetClothe4:
                fTime = m_fClotheShowT;
                break;
            default:
                break;
        }
        return fTime;
    }

    /// <summary>
    /// Shifts both base control points by the same type-specific offset, which moves the middle of
    /// the curve sideways while the endpoints stay fixed.
    /// </summary>
    private void GetHeroCtrl(Vector3 BaseCtrl0Vec,Vector3 BaseCtrl1Vec,ref Vector3 Ctrl0Vec,ref Vector3 Ctrl1Vec,BezierEnum BeziType)
    {
        switch (BeziType)
        {
            case BezierEnum.ClockStraight:
                Ctrl0Vec = BaseCtrl0Vec + new Vector3(-m_StraightLength , 0, 0);
                Ctrl1Vec = BaseCtrl1Vec + new Vector3(-m_StraightLength, 0, 0);
                break;
            case BezierEnum.ClockSlash:
                Ctrl0Vec = BaseCtrl0Vec + new Vector3(-m_SlashLength, m_SlashLength, 0);
                Ctrl1Vec = BaseCtrl1Vec + new Vector3(-m_SlashLength, m_SlashLength, 0);
                break;
            case BezierEnum.UnCloStraight:
                Ctrl0Vec = BaseCtrl0Vec + new Vector3(m_StraightLength, 0, 0);
                Ctrl1Vec = BaseCtrl1Vec + new Vector3(m_StraightLength, 0, 0);
                break;
            case BezierEnum.UnCloSlash:
                Ctrl0Vec = BaseCtrl0Vec + new Vector3(m_SlashLength, m_SlashLength, 0);
                Ctrl1Vec = BaseCtrl1Vec + new Vector3(m_SlashLength, m_SlashLength, 0);
                break;
            case BezierEnum.LeftUpEx:
                Ctrl0Vec = BaseCtrl0Vec + new Vector3(-m_SlashExLength, m_SlashExLength, 0);
                Ctrl1Vec = BaseCtrl1Vec + new Vector3(-m_SlashExLength, m_SlashExLength, 0);
                break;
            case BezierEnum.LeftDownEx:
                Ctrl0Vec = BaseCtrl0Vec + new Vector3(m_SlashExLength, -m_SlashExLength, 0);
                Ctrl1Vec = BaseCtrl1Vec + new Vector3(m_SlashExLength, -m_SlashExLength, 0);
                break;

            case BezierEnum.HeroGetClothe0:
                Ctrl0Vec = BaseCtrl0Vec + new Vector3(m_fGetCloCtrl0X, m_fGetCloCtrl0Y, 0);
                Ctrl1Vec = BaseCtrl1Vec + new Vector3(m_fGetCloCtrl0X, m_fGetCloCtrl0Y, 0);
                break;
            case BezierEnum.HeroGetClothe1:
                Ctrl0Vec = BaseCtrl0Vec + new Vector3(m_fGetCloCtrl1X, m_fGetCloCtrl1Y, 0);
                Ctrl1Vec = BaseCtrl1Vec + new Vector3(m_fGetCloCtrl1X, m_fGetCloCtrl1Y, 0);
                break;
            case BezierEnum.HeroGetClothe2:
                Ctrl0Vec = BaseCtrl0Vec;
                Ctrl1Vec = BaseCtrl1Vec;
                break;
            case BezierEnum.HeroGetClothe3:
                Ctrl0Vec = BaseCtrl0Vec + new Vector3(m_fGetCloCtrl3X, m_fGetCloCtrl3Y, 0);
                Ctrl1Vec = BaseCtrl1Vec + new Vector3(m_fGetCloCtrl3X, m_fGetCloCtrl3Y, 0);
                break;
            case BezierEnum.HeroGetClothe4:
                Ctrl0Vec = BaseCtrl0Vec + new Vector3(m_fGetCloCtrl4X, m_fGetCloCtrl4Y, 0);
                Ctrl1Vec = BaseCtrl1Vec + new Vector3(m_fGetCloCtrl4X, m_fGetCloCtrl4Y, 0);
                break;
            case BezierEnum.RightUpEx:
                Ctrl0Vec = BaseCtrl0Vec + new Vector3(-m_SlashExLength, -m_SlashExLength, 0);
                Ctrl1Vec = BaseCtrl1Vec + new Vector3(-m_SlashExLength, -m_SlashExLength, 0);
                break;
            case BezierEnum.RightDownEx:
                Ctrl0Vec = BaseCtrl0Vec + new Vector3(m_SlashExLength, m_SlashExLength, 0);
                Ctrl1Vec = BaseCtrl1Vec + new Vector3(m_SlashExLength, m_SlashExLength, 0);
                break;
            case BezierEnum.StraightUpEx:
                Ctrl0Vec = BaseCtrl0Vec + new Vector3(-m_SlashExLength, 0, 0);
                Ctrl1Vec = BaseCtrl1Vec + new Vector3(-m_SlashExLength, 0, 0);
                break;
            case BezierEnum.StraightDownEx:
                Ctrl0Vec = BaseCtrl0Vec + new Vector3(m_SlashExLength, 0, 0);
                Ctrl1Vec = BaseCtrl1Vec + new Vector3(m_SlashExLength, 0, 0);
                break;
            default:
                break;
        }

    }




    /// <summary>
    /// Drops every task as it is. Objects stay where the last frame left them, and shadows are
    /// neither snapped nor hidden.
    /// </summary>
    public void ClearAll()
    {
        m_BezierTask.Clear();
    }


    /// <summary>
    /// Scratch values reused by Update; nothing in them carries over between frames.
    /// </summary>
    Transform tran;
    BezierTask task;
    float fRela;
    void Update()
    {

        // The loop reads entries by index with ElementAt instead of foreach, because entries are
        // removed inside the loop.
        for (int i = 0; i < m_BezierTask.Count; i++)
        {
            tran = m_BezierTask.ElementAt(i).Key;
            task = m_BezierTask.ElementAt(i).Value;

            task.fUsedTime += Time.deltaTime;
            if (task.fUsedTime >= task.fTotalTime)
            {
                // Swap moves end by resetting scale, firing ChangeAnotherHero(3) and clearing the
                // shadow's spin.
                if(task.BeziType ==  BezierEnum.ClockSlash || task.BeziType == BezierEnum.ClockStraight || task.BeziType==BezierEnum.UnCloSlash || task.BeziType==BezierEnum.UnCloStraight)
                {
                    tran.localScale = m_NorScale;
                    m_LayoutCtrl.ChangeAnotherHero(3);
                    task.ShadowTran.localRotation = Quaternion.identity;
                }
                else if(task.BeziType == BezierEnum.LeftUpEx || task.BeziType == BezierEnum.RightUpEx || task.BeziType == BezierEnum.StraightUpEx)
                {
                    tran.localScale = m_NorScale;
                    m_LayoutCtrl.RevertExHeroState();
                }
                else if (task.BeziType >= BezierEnum.HeroGetClothe0)
                {
                    if (task.BeziType == BezierEnum.HeroGetClothe0)
                    {
                        m_StraightCtrl.AddStraightTask(tran, tran.localPosition, task.LastVecForStraight, StraightType.WaittingStop, 0.1f);
                    }
                    else if (task.BeziType == BezierEnum.HeroGetClothe1)
                    {
                        m_StraightCtrl.AddStraightTask(tran, tran.localPosition, task.LastVecForStraight, StraightType.WaittingStop, m_fClotheShowT);
                    }
                    else if (task.BeziType == BezierEnum.HeroGetClothe2)
                    {
                        m_StraightCtrl.AddStraightTask(tran, tran.localPosition, task.LastVecForStraight, StraightType.WaittingStop, 0.4f);
                    }
                    else if (task.BeziType == BezierEnum.HeroGetClothe3)
                    {
                        m_StraightCtrl.AddStraightTask(tran, tran.localPosition, task.LastVecForStraight, StraightType.WaittingStop, 0.2f);
                    }
                    else if (task.BeziType == BezierEnum.HeroGetClothe4)
                    {
                        m_StraightCtrl.AddStraightTask(tran, tran.localPosition, task.LastVecForStraight, StraightType.WaittingStop, 0.5f);
                    }

                }
                // Lands the object exactly on DestVec with no rotation, whatever point on the
                // curve it reached last.
                tran.localPosition = task.DestVec;
                tran.localRotation = Quaternion.identity;
                if (task.BeziType < BezierEnum.HeroGetClothe0)
                {
                    task.ShadowTran.localPosition = tran.localPosition + m_ShaOriVec;
                }
                m_BezierTask.Remove(tran);
                
                continue;
            }
            
           
            // Progress from 0 to 1. It stays below 1 here because the branch above has already
            // handled every finished task.
            float fRelaBezie = task.fUsedTime / task.fTotalTime;
            tran.localPosition = GetBezierPos(fRelaBezie, task.SourVec, task.DestVec, task.Ctrl0Vec, task.Ctrl1Vec);

            if (task.BeziType < BezierEnum.HeroGetClothe0)
            {
                // The spin is interpolated toward DestRota over the whole move.
                tran.localRotation = Quaternion.Euler(Vector3.Slerp(m_NorRota, task.DestRota, fRelaBezie));

                // Size and shadow offset rise over the first half and fall over the second. At
                // progress 0.25 or 0.75, fRela is 0.5, so a straight move puts the shadow at
                // (51,-58) from the object.
                if (task.fUsedTime < task.fTotalTime / 2)
                {
                    fRela = fRelaBezie * 2;
                    tran.localScale = Vector3.Slerp(m_NorScale, m_BigScale, fRela);
                    task.ShadowTran.localPosition = tran.localPosition + task.ShaRelaVec * fRela + m_ShaOriVec;
                }
                else
                {
                    fRela = (fRelaBezie - 0.5f) * 2;
                    tran.localScale = Vector3.Slerp(m_BigScale, m_NorScale, fRela);
                    task.ShadowTran.localPosition = tran.localPosition + task.ShaRelaVec * (1 - fRela) + m_ShaOriVec;
                }
                // The shadow copies the object's scale and rotation, so it only differs by its
                // offset.
                task.ShadowTran.localScale = tran.localScale;
                task.ShadowTran.localRotation = tran.localRotation;

                if (task.BeziType == BezierEnum.ClockSlash || task.BeziType==BezierEnum.ClockStraight || task.BeziType == BezierEnum.UnCloSlash || task.BeziType==BezierEnum.UnCloStraight)
                {
                    // The else-if lets at most one of the two calls fire per frame. If one frame
                    // jumps past both 0.2 s and 0.1 s, call 1 fires on that frame and call 2 on
                    // the next.
                    if (task.fUsedTime > m_Drag2T && !task.Drag2b)
                    {
                        m_LayoutCtrl.ChangeAnotherHero(1);
                        task.Drag2b = true;
                    }
                    else if (task.fUsedTime > m_Drag3T && !task.Drag3b)
                    {
                        m_LayoutCtrl.ChangeAnotherHero(2);
                        task.Drag3b = true;
                    }
                }

                // Past 92% of the time, the task is forced to finish on the next frame, so the
                // last 8% of the curve is skipped. A 0.7 s move ends on the first frame after
                // about 0.644 s.
                if (fRelaBezie > 0.92f  )
                {
                    task.fUsedTime = task.fTotalTime;
                }

               
            }


            

            m_BezierTask[tran] = task;
        }
    }

    private float fTemp0;
    private float fTemp1;
    //注意本类的贝塞尔曲线 要扶一个类似S私 那么所以2个控制点 一定不能压在2个端点之间
    private Vector3 GetBezierPos(float fRela,Vector3 Point0Vec,Vector3 Point1Vec,Vector3 Ctrl0Vec, Vector3 Ctrl1Vec)
    {
        // Cubic Bézier (1-t)³P0 + 3t(1-t)²C0 + 3t²(1-t)C1 + t³P1, with fTemp0 = t² and fTemp1 =
        // (1-t)². z is always returned as 0.
        fTemp0 = fRela * fRela ;
        fTemp1 = (1.0f - fRela) * (1.0f - fRela);
        float x = Point0Vec.x * fTemp1 * (1.0f - fRela) + 3 * Ctrl0Vec.x * fRela * fTemp1 + 3 * Ctrl1Vec.x * fTemp0 * (1.0f - fRela) + Point1Vec.x * fTemp0 * fRela;
        float y = Point0Vec.y * fTemp1 * (1.0f - fRela) + 3 * Ctrl0Vec.y * fRela * fTemp1 + 3 * Ctrl1Vec.y * fTemp0 * (1.0f - fRela) + Point1Vec.y * fTemp0 * fRela;
        //actually z = 0
 
        return new Vector3(x, y, 0);
    }

    


}
