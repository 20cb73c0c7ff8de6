using UnityEngine;
using Xunit;

public class ItemTests : GameScene
{
	static T_ItemMgr Bag { get { return Singleton<T_ItemMgr>.Instance; } }
	static Collider2D Rock() { return GamePrefabs.Box(NewLevelPiece("Rock"), 1f, 1f, false); }

	// Level 11000's Lamp (TriggleCollection item 1, InitItemState): picked up once, saved, and
	// hidden when the level loads again.
	[Fact]
	public void PickedUpLampIsHiddenWhenTheLevelLoadsAgain()
	{
		StartAtLevel(11000);
		GameObject lamp = T_LevelMgr.m_levelInst.transform.Find("Lamp").gameObject;
		Assert.True(lamp.activeSelf);
		lamp.SendMessage("OnTriggerEnter2D", Rock());
		Assert.False(Bag.isItemEnough(1, 1));

		lamp.SendMessage("OnTriggerEnter2D", T_LevelMgr.m_shadowInst.GetComponentInChildren<BoxCollider2D>());
		Assert.False(lamp.activeSelf);
		Assert.True(Bag.isItemEnough(1, 1));
		Assert.True(Singleton<T_AchievementMgr>.Instance.IsUnlockedAchievement(2));

		LoadLevel(11000);
		Assert.False(T_LevelMgr.m_levelInst.transform.Find("Lamp").gameObject.activeSelf);
		AssertNoErrors();
	}

	// TriggerCollectItem grants on every role touch and fires the target on its object (here a
	// FadeDisappear, which fades the pickup out and then hides it).
	[Fact]
	public void CollectItemGrantsOnEachRoleTouchAndFiresItsTarget()
	{
		StartAtLevel(20500);
		GameObject go = NewLevelPiece("Pickup");
		SpriteRenderer sprite = GamePrefabs.AddSprite(go);
		go.AddComponent<SMAlphaFade>();
		go.AddComponent<FadeDisappear>().m_fFadeTime = 1f;
		TriggerCollectItem collect = go.AddComponent<TriggerCollectItem>();
		collect.m_iItemID = 2;
		collect.m_iCnt = 2;
		Frames();

		go.SendMessage("OnTriggerEnter2D", Rock());
		Frames(3);
		Assert.False(Bag.isItemEnough(2, 1));
		Assert.Equal(1f, sprite.color.a);

		go.SendMessage("OnTriggerEnter2D", PlayerCollider());
		go.SendMessage("OnTriggerEnter2D", PlayerCollider());
		Assert.True(Bag.isItemEnough(2, 4));
		Seconds(0.5f);
		Assert.InRange(sprite.color.a, 0.4f, 0.6f);
		Assert.True(go.activeSelf);
		Seconds(0.6f);
		Assert.False(go.activeSelf);
		AssertNoErrors();
	}

	// LevelTriggerGetItem gives its item once, to any collider; a configured item needs the Lamp
	// (item 1) first, an unknown one nothing.
	[Fact]
	public void GetItemTriggerNeedsTheLampForConfiguredItems()
	{
		StartAtLevel(20500);
		GameObject key = Giver(3), stars = Giver(2), other = Giver(99);
		key.SendMessage("OnTriggerEnter2D", Rock());
		other.SendMessage("OnTriggerEnter2D", Rock());
		Assert.False(Bag.isItemEnough(3, 1));
		Assert.True(Bag.isItemEnough(99, 1));

		Bag.onGetItem(1);
		key.SendMessage("OnTriggerEnter2D", Rock());
		stars.SendMessage("OnTriggerEnter2D", PlayerCollider());
		stars.SendMessage("OnTriggerEnter2D", PlayerCollider());
		Assert.True(Bag.isItemEnough(3, 1));
		Assert.True(Bag.isItemEnough(2, 1));
		Assert.False(Bag.isItemEnough(2, 2));
		AssertNoErrors();
	}

	// Awake reads the item id, so the field is set while the object is inactive, as a prefab has it.
	static GameObject Giver(int id)
	{
		GameObject go = NewLevelPiece("Give" + id);
		go.SetActive(false);
		go.AddComponent<LevelTriggerGetItem>().m_iGetItemID = id;
		go.SetActive(true);
		return go;
	}
}
