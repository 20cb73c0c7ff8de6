/*
 * Spawns floating tip texts from one prefab under the viewer's transform. It keeps a list of them
 * so that removeTips destroys only tips it created.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UITipsController : UIBaseController
{
	private List<GameObject> m_list = new List<GameObject>();
	private String m_tipObjPath = "Prefabs/UI/Tips/TriggerTipsText";
	public GameObject addTips(string content,Vector3 pos)
	{
		GameObject tipObj = createTip();

		if(tipObj)
		{
			// SetParent keeps world scale by default, which changes localScale; saving and
			// restoring it keeps the prefab's own scale under the new parent.
			Vector3 scale = tipObj.transform.localScale;
			tipObj.transform.SetParent(m_viewer.transform);
			tipObj.transform.localPosition = pos;
			tipObj.transform.localScale = scale;
			UnityEngine.UI.Text tips = tipObj.GetComponent<UnityEngine.UI.Text>();
			if(tips)
			{
				tips.text = content;
			}
			m_list.Add(tipObj);
		}
		return tipObj;
	}

	public GameObject createTip()
	{
		return (GameObject)Instantiate(Resources.Load(m_tipObjPath));
	}
	
	public void removeTips(GameObject tip)
	{
		// Objects that are not in the list are left alone.
		if(m_list.Contains(tip))
		{
			m_list.Remove(tip);
			Destroy(tip);
		}
	}
}
