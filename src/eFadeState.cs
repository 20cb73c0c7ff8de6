// 渐变状态
public enum eFadeState
{
	/// <summary>
	/// E_STATE_NONE is 0, the value an unassigned field of this type holds.
	/// </summary>
	E_STATE_NONE,
	E_STATE_FADE_IN,
	E_STATE_SHOW,
	E_STATE_FADE_OUT,
}
