/*
 * Moves transforms in straight lines over fixed durations. AddStraightTask places an object at its
 * start, activates it and stores a task keyed by its transform, replacing any earlier one. Update
 * advances every task each frame: a waiting task turns into a 0.4-second move, a moving task is
 * lerped, and on arrival the object snaps to its destination, is deactivated and its task dropped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum StraightType
{
	WaittingStop,
	Moving
}
public class StraightTask
{
	public Vector3 SourVec;
	public Vector3 DestVec;
	public Vector3 LookVec;
	public float fTotalTime;
	public float fUsedTime;
	public float fWaitingT;
	public StraightType StrType;
}
public class StraightCtrl : MonoBehaviour
{
	private Dictionary<Transform, StraightTask> m_StraightTaskMap = new Dictionary<Transform, StraightTask>();
	private LayoutCtrl m_LayoutCtrl;
	private float m_fMovingTime = 0.4f;
	void Start()
	{
		m_LayoutCtrl = GetComponent<LayoutCtrl>();
	}
	public void AddStraightTask(Transform tran, Vector3 SourVec, Vector3 DestVec, StraightType StrType, float fWaitingTime = 0)
	{
		StraightTask task = new StraightTask();
		task.SourVec = SourVec;
		task.DestVec = DestVec;
		task.StrType = StrType;
		if (StrType == StraightType.Moving)
		{
			task.fTotalTime = m_fMovingTime;
		}
		else
		{
			task.fTotalTime = fWaitingTime;
		}
		
		task.fUsedTime = 0;
		tran.localPosition = SourVec;
		m_StraightTaskMap[tran] = task;
		tran.gameObject.SetActive(true);
	}
	private void LookAtIn2D(Transform tran, Vector3 LookVec)
	{
		Vector3 targetDir = LookVec - tran.position;
		// 57.29578 converts radians to degrees, giving the z rotation that points the x axis
		// toward LookVec.
		float zangle = Mathf.Atan2(targetDir.y, targetDir.x) * 57.29578F;
		tran.rotation = Quaternion.AngleAxis(zangle, Vector3.forward);//AngleAxis函数参数为绕目标向量的旋转角度，第二个参数为三维向量，本例是绕Z轴旋转   
	}
	public void ClearAll() {
		m_StraightTaskMap.Clear();
	}
	public void RemoveTask(Transform SnakeTran) {
		if (SnakeTran != null) {
			m_StraightTaskMap.Remove(SnakeTran);
		}
	}
	private StraightTask task;
	private Transform tran;
	void Update()
	{
		for (int i = 0; i < m_StraightTaskMap.Count; ++i)
		{
			tran = m_StraightTaskMap.ElementAt(i).Key;
			task = m_StraightTaskMap.ElementAt(i).Value;
			// Adding deltaTime and then scaling by 1.05 each frame makes elapsed time grow faster
			// than real time, so moves finish before the nominal 0.4 seconds.
			task.fUsedTime = (task.fUsedTime + Time.deltaTime) * 1.05f;
			if (task.fUsedTime >= task.fTotalTime)
			{
				// A finished wait restarts the timer as a move instead of removing the task.
				if (task.StrType == StraightType.WaittingStop)
				{
					task.fUsedTime = 0;
					task.fTotalTime = m_fMovingTime;
					task.StrType = StraightType.Moving;
					m_StraightTaskMap[tran] = task;
				}else
				{
					tran.localPosition = task.DestVec;
					tran.gameObject.SetActive(false);
					// Removing shifts later entries down, so the same index is read again.
					m_StraightTaskMap.Remove(tran);
					--i;
				}
				
			}
			else
			{
				if (task.StrType == StraightType.Moving)
				{
					tran.localPosition = Vector3.Lerp(task.SourVec, task.DestVec, task.fUsedTime / task.fTotalTime);
				}
				m_StraightTaskMap[tran] = task;
			}
		}
	}
}
