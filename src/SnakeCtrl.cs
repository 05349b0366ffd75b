/*
 * Cycles an Image's sprite through a seven-slot list that GetResourceTex fills; each SnakeCtrlTex
 * call shows the current slot and advances the index, wrapping from 6 to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SnakeCtrl : MonoBehaviour
{
	private int m_SnakeTex;
	private Image m_SnakeImage;
	private List<Sprite> m_SnakeList = new List<Sprite>();
	void Awake()
	{
		m_SnakeList = m_EmptySnakeList;
		m_SnakeImage = transform.GetComponent<Image>();
	}
	private List<Sprite> m_EmptySnakeList = new List<Sprite> {
			null,
			null,
			null,
			null,
			null,
			null,
			null
		};
	public void GetResourceTex(List<Sprite> RealSprite) {
		for (int i = 0; i < m_SnakeList.Count; i++) {
			// RealSprite needs at least seven entries.
			m_SnakeList[i] = RealSprite[i];
		}
	}
	public void SnakeCtrlTex()
	{
		m_SnakeImage.sprite = m_SnakeList[m_SnakeTex];
		m_SnakeTex = (m_SnakeTex + 1) % m_SnakeList.Count;
	}
}
