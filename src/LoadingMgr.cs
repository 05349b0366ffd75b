/*
 * Shows a looping four-frame spinner while loading, then hands the canvas over to the next screen.
 * Start finds the PersonEN child and its four Sircle children and starts LoadSprite by name.
 * LoadSprite shows one Sircle at a time, advancing every 0.2 s. SetProgress(1) stops the spinner
 * and activates either Guide or GridParent plus UI, depending on the first-login flag. It then
 * hides this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingMgr : MonoBehaviour
{

    Transform m_PersonEN;

    Transform m_Sircle01;
    Transform m_Sircle02;
    Transform m_Sircle03;
    Transform m_Sircle04;
    int m_IndexSpr;

    void Start()
    {
        m_IndexSpr = 0;
        m_PersonEN = transform.Find("PersonEN");
        m_PersonEN.gameObject.SetActive(true);
        m_Sircle01 = m_PersonEN.transform.Find("Sircle01");
        m_Sircle02 = m_PersonEN.transform.Find("Sircle02");
        m_Sircle03 = m_PersonEN.transform.Find("Sircle03");
        m_Sircle04 = m_PersonEN.transform.Find("Sircle04");
        StartCoroutine("LoadSprite");
    }
    IEnumerator LoadSprite()
    {
        while (true)
        {
            // The counter runs 1 to 4 and is reset to 0 at 4, so each full cycle takes 0.8 s.
            m_IndexSpr++;
            if (m_IndexSpr == 1)
            {
                m_Sircle01.gameObject.SetActive(true);
                m_Sircle02.gameObject.SetActive(false);
                m_Sircle03.gameObject.SetActive(false);
                m_Sircle04.gameObject.SetActive(false);
            }
            if (m_IndexSpr == 2)
            {
                m_Sircle01.gameObject.SetActive(false);
                m_Sircle02.gameObject.SetActive(true);
                m_Sircle03.gameObject.SetActive(false);
                m_Sircle04.gameObject.SetActive(false);
            }
            if (m_IndexSpr == 3)
            {
                m_Sircle01.gameObject.SetActive(false);
                m_Sircle02.gameObject.SetActive(false);
                m_Sircle03.gameObject.SetActive(true);
                m_Sircle04.gameObject.SetActive(false);
            }
            if (m_IndexSpr == 4)
            {
                m_Sircle01.gameObject.SetActive(false);
                m_Sircle02.gameObject.SetActive(false);
                m_Sircle03.gameObject.SetActive(false);
                m_Sircle04.gameObject.SetActive(true);
                m_IndexSpr = 0;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    public void SetProgress(float fProgress)
    {
        // Exact equality: progress values other than 1 are ignored.
        if (fProgress == 1)
        {
            
            // The coroutine was started by name, so it can be stopped by the same string.
            StopCoroutine("LoadSprite");
            Transform curCanvasTransform = transform.parent;
            if (GlobalData.Instance.m_FirstLogin == 0)
            {
                curCanvasTransform.Find("Guide").gameObject.SetActive(true);
            }
            else
            {
                curCanvasTransform.Find("GridParent").gameObject.SetActive(true);
                curCanvasTransform.Find("UI").gameObject.SetActive(true);
            }
           
            gameObject.SetActive(false);
        }
    }
}
