/*
 * Sets the text and world position of the Text component on this view's own object, which OnEnter
 * caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITipsView : UIBaseView {


	private Text m_text;
	public override void OnEnter (UIBaseContext context)
	{
		base.OnEnter (context);
		m_text = transform.GetComponent<Text>();
	}
	
	public override void OnExit (UIBaseContext context)
	{
		base.OnExit (context);
	}
	
	public override void OnPause (UIBaseContext context)
	{
		base.OnPause (context);
	}
	
	public override void OnResume (UIBaseContext context)
	{
		base.OnResume (context);
	}

	public void setTipsContent(string content)
	{
		// Both setters do nothing until OnEnter has cached the Text.
		if(m_text != null)
		{
			m_text.text = content;
		}
	}

	public void updateTipsPos(float posX,float posY)
	{
		if(m_text != null)
		{
			Vector3 pos = m_text.transform.position;
			// Works in world position, overwriting x and y and keeping z.
			m_text.transform.position = new Vector3(posX,posY,pos.z);
		}
	}
}
