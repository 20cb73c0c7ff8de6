// 关卡选择的移动方向
public enum eSelectMoveType
{
	/// <summary>
	/// E_MOVE_LEFT is 0 and so the default value of this type.
	/// </summary>
	E_MOVE_LEFT,
	E_MOVE_RIGHT,
}
