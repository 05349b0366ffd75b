/*
 * Holds the canvas root transform passed to SetGuiObj and returns it from GetCanvasMgr; Init and
 * Shut simply return true.
 */
using UnityEngine;

public class Gui : IEntity
{
    private Transform m_RootTran; //画布


    public Transform GetCanvasMgr()
    {
        return m_RootTran;
    }

    public override bool Init(IMarsList args)
    {
        return true;
    }

    public override bool Shut()
    {
        return true;
    }

    public void SetGuiObj(Transform pObj)
    {
        m_RootTran = pObj;
    }
}
