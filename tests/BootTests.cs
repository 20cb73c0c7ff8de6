using UnityEngine;
using Xunit;

public class BootTests : GameScene
{
	[Fact]
	public void SplashEndsInTheDefaultLevel()
	{
		T_GameMgr mgr = Boot();
		Frames();
		Assert.NotNull(T_SplashMgr.m_canvas);
		for (int i = 0; i < 600 && T_LevelMgr.m_playerInst == null; i++)
			Frames();
		Assert.Equal(T_ConfigMgr.m_stGameCfg.DefaultLevelID, mgr.getCurLevelID());
		Assert.True(T_LevelMgr.m_playerInst.activeSelf);
		AssertNoErrors();
	}
}
