using UnityEngine;

/// <summary>
/// SM的UI组件基类,使用在SM UI操作组件下面
/// </summary>
public class SMUIComponent : MonoBehaviour 
{

}
