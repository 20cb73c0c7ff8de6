using UnityEngine;

// 过场用的普通动画对象

public class CinematicObj : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
