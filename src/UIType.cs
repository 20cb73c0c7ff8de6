/*
 * Names the UI prefabs as fixed instances, each holding a resource sub-path and the short name
 * derived from it.
 */
using System;
using UnityEngine;

public class UIType
{
    public static readonly UIType Tips = new UIType("Tips/TriggerTips");
    public static readonly UIType Cinematic = new UIType("Cinematic/Cinematic");
    public static readonly UIType Hud = new UIType("Hud/Hud");
    public static readonly UIType PanelMain = new UIType("Panel/PanelMain");
    public static readonly UIType FullScreenTips = new UIType("Tips/FullScreenTips");
    public static readonly UIType PanelLevelSelect = new UIType("Panel/PanelLevelSelect");
    public static readonly UIType FullScreenDrama = new UIType("Tips/FullScreenDrama");

	public string m_strPath {get;private set;}
	public string m_strName {get;private set;}

	public UIType(string path)
	{
		m_strPath = path;
		// The name is the part after the last '/', so "Panel/PanelMain" gives "PanelMain". A path
		// with no '/' gives itself, since LastIndexOf returns -1.
		m_strName = path.Substring(path.LastIndexOf('/') + 1);
	}
	
	public override string ToString ()
	{
		return string.Format ("path : {0} name : {1}",m_strPath,m_strName);
	}
}
