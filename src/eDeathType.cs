// 死亡类型, 也是死亡成就的 SubType
public enum eDeathType
{
	E_DEATH_FALL_DOWN = 0,
	E_DEATH_TRAP = 1,
	E_DEATH_MONSTER = 2,
	E_DEATH_LESS = 3,		// 少死亡通关
}
