/*
 * Builds the level-select strip and slides it. Init creates one image cell per level under the
 * ScrollRect content, initRect shifts the content to the starting level, and moveRect starts a 0.3
 * s slide of one cell width that Update plays out. Init has to run first, because the other
 * methods use the content and cell width it sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelLevelSelectView : UIBaseView
{
	public Text m_pageText;
	private ScrollRect m_levelScrollRect;
	private RectTransform m_levelContent;
	private Vector3 m_vStartPos;
	private Vector3 m_vEndPos;
	private float m_fOffset;
	private bool m_bMoving;
	private float m_fCurTime;
	private float m_fSlideTime = 0.3f;
	

	public void Init(ref List<LevelInfo> levelList)
	{
		m_levelScrollRect =  this.GetComponentInChildren<ScrollRect>();
		Sprite[] _list_A = Resources.LoadAll<Sprite>("Prefabs/Texture/Screen_0");
		Sprite[] _list_B = Resources.LoadAll<Sprite>("Prefabs/Texture/Screen_1");
		// The two sprite sets are joined so LevelPicIndex counts across both. For example, if
		// Screen_0 holds 4 sprites, index 5 picks the second sprite of Screen_1.
		Sprite[] res= new Sprite[_list_A.Length+_list_B.Length];
		Sprite notOpen = Resources.Load<Sprite>("Prefabs/Texture/ScreenNotOpen");
		_list_A.CopyTo(res,0);
		_list_B.CopyTo(res,_list_A.Length);
		if(m_levelScrollRect != null)
		{
			m_levelContent = m_levelScrollRect.content;
			foreach(LevelInfo info in levelList)
			{
				// A level whose picture index is past the end of the joined array gets no cell at
				// all.
				if(info.LevelPicIndex < res.Length)
				{	
					GameObject _go =(GameObject)Instantiate(Resources.Load("Prefabs/UI/Component/ImageView"));
					_go.transform.SetParent(m_levelContent);
					_go.transform.localPosition = Vector3.zero;
					_go.transform.localScale = Vector3.one;
					Image img= _go.GetComponent<Image>();
					if(img != null)
					{
						//开通条件限制(是否通关)
						if(T_ConfigMgr.Instance.IsLevelCleared(info.ID))
						{
							img.sprite= res[info.LevelPicIndex];
						}
						else
						{
							img.sprite = notOpen;
						}
					}
				}
			}
			if(m_levelContent != null)
			{
				GridLayoutGroup _Layout = m_levelContent.GetComponent<GridLayoutGroup>();
				if(_Layout != null)
				{
					// One step is a cell width plus spacing, e.g. 200 + 20 = 220 units.
					m_fOffset = _Layout.cellSize.x  + _Layout.spacing.x;
				}
			}
		}
	}
	
	//滚动区域位置
	public void initRect(int index)
	{
		Vector3 vOffePos = m_levelContent.localPosition;
		// Shifts relative to the current position, so index 3 with a 220 step moves the content
		// 660 units left. Calling it twice would shift twice.
		m_levelContent.localPosition = new Vector3(vOffePos.x - index * m_fOffset,vOffePos.y,vOffePos.z);
	}

	public bool moveRect(int sign)
	{
		if(m_bMoving)
		{
			return false;
		}

		if(m_levelContent != null)
		{
			// Only the sign of the argument is used, so every slide is exactly one step.
			int _iDir = (int)Mathf.Sign((float)sign);
			m_vStartPos = m_levelContent.localPosition;
			m_vEndPos = new Vector3(m_vStartPos.x + _iDir * m_fOffset,m_vStartPos.y,m_vStartPos.z);
			// realtimeSinceStartup is not scaled by Time.timeScale, so the slide still advances
			// while game time is stopped.
			m_fCurTime = Time.realtimeSinceStartup;
			m_bMoving = true;

		}
		return true;
	}
	
	void Update()
	{
		if(m_bMoving)
		{
			// Lerp clamps its factor at 1, so the last frame places the content exactly on the end
			// position.
			m_levelContent.localPosition = Vector3.Lerp(m_vStartPos,m_vEndPos,(Time.realtimeSinceStartup-m_fCurTime)/m_fSlideTime);
			if(Time.realtimeSinceStartup - m_fCurTime >= m_fSlideTime)
			{
				m_bMoving = false;
			}
		}
	}

	public void setPage(string page)
	{
		if(m_pageText != null)
		{
			m_pageText.text = page;
		}
	}
}
