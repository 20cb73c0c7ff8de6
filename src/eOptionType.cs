// 暂停菜单选项, 与菜单中的顺序一致
public enum eOptionType
{
	/// <summary>
	/// Values run 0, 1, 2 in menu order, so a selected row index casts straight to its option.
	/// </summary>
	E_OPTION_TYPE_CONTINUE,
	E_OPTION_TYPE_SELECT,
	E_OPTION_TYPE_EXIT,
}
