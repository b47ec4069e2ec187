/*
 * Drives battle scenes through Boot and Engine's simulated frames, asserting state at timed
 * checkpoints. Each test begins with Boot.Title or Boot.Start, which reset the Engine and the
 * saved PlayerPrefs file before loading the splash scene. Boot turns off test parallelism because
 * every test shares that engine and file. A test then sets singleton state, switches scene with
 * Boot.Go and advances time in seconds with Engine.Run.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using STATE = BaseSceneManager.STATE;

public class BattleTests
{
	/// <summary>
	/// Sets limit to 1 for indices 1 through count-1 and leaves index 0 as it is, so Release(4)
	/// gives a four-character party.
	/// </summary>
	static void Release(int count)
	{
		for (int i = 1; i < count; i++) CharaStateManager.Instance.chara[i].limit = 1;
	}

	[Fact]
	public void NormalBattleBeatsSmallEnemiesThenTheBossThenMovesOnWithItsReward()
	{
		Boot.Title();
		BossStateClass boss = BossStateManager.Instance.boss_state;
		BossManageClass[] table = CsvManager.ReadBossManage();
		// Two small enemies stand before the boss, and zero stones make the later stone count
		// equal the reward.
		boss.small_count = 2;
		Boot.P.Stone = 0;
		Boot.Go(STATE.BATTLE);
		Assert.True(Boot.Shown("Chara1"));
		Assert.False(Boot.Shown("Chara2"));
		Assert.Equal(0.8f, GameObject.Find("SSRoot").transform.localScale.x, 3);
		Engine.Run(8);
		Assert.Equal(1, boss.small_count);
		// Each new small enemy's HP grows by the 1.15 factor checked in BossesAndRaidBossesGrow.
		Assert.Equal("115", boss.hp.GetStr());
		Assert.Equal(2, GameObject.Find("SSRoot").GetComponent<Script_SpriteStudio_Root>().animationIndex);
		Engine.Run(8);
		Assert.Equal(0, boss.small_count);
		// With the small enemies gone, the boss takes the first table row's max_hp.
		Assert.True(boss.hp.IsEqual(table[0].max_hp));
		Engine.Run(1);
		Assert.True(Boot.Shown("Warning"));
		Engine.Run(12);
		// Killing the boss loads row 1 the way SetInitEnemy does and pays row 0's reward.
		Assert.Equal(2, boss.id);
		Assert.Equal(table[0].reward, Boot.P.Stone);
		Assert.Equal(table[1].max_small_count, boss.small_count);
		Assert.True(boss.hp.IsEqual(table[1].small_hp));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TutorialT8HoldsTheBossUntilItIsTapped()
	{
		Boot.Start();
		Boot.Tutorial.state = TutorialState.State.MIDDLE;
		BossStateClass boss = BossStateManager.Instance.boss_state;
		boss.small_count = 0;
		boss.SetNextBoss(CsvManager.ReadBossManage()[0].max_hp);
		Boot.Go(STATE.BATTLE);
		Engine.Run(15);
		Assert.True(Boot.Shown("Navi"));
		// After 15 s the boss is still at full HP, so it takes no damage until Navi is tapped.
		Assert.True(boss.hp.IsEqual(boss.max_hp));
		Boot.Tap("Navi");
		Engine.Run(7);
		Assert.True(Boot.Tutorial.isT8);
		Assert.Equal(2, boss.id);
	}

	[Fact]
	public void RaidBattleKillsGiveSpAndALevel()
	{
		Boot.Title();
		Boot.Go(STATE.RAID);
		Boot.Tap("Fight");
		Assert.Equal(STATE.RAID_BATTLE, Boot.State);
		RaidBossStateClass raid = BossStateManager.Instance.raid_boss_state;
		// One character hits every 4 s for 4000: the 10000 HP boss falls at the third hit.
		Engine.Run(11.5f);
		// At 11.5 s, hits at 4 s and 8 s have landed: 10000 − 8000 = 2000.
		Assert.Equal(1, raid.level);
		Assert.Equal("2000", raid.hp.GetStr());
		Engine.Run(1);
		// The kill at 12 s raises the level, and the HP doubles to 20000.
		Assert.Equal(2, raid.level);
		Assert.Equal("20000", raid.hp.GetStr());
		Assert.Equal("200", Boot.P.RaidPoint.GetStr());
	}

	[Fact]
	public void MoreCharactersAttackMoreOftenAndAreSortedByHeight()
	{
		Boot.Title();
		Release(4);
		Boot.Go(STATE.RAID_BATTLE);
		RaidBossStateClass raid = BossStateManager.Instance.raid_boss_state;
		// Four characters share the 4 s cycle: a hit each second.
		Engine.Run(1);
		Assert.Equal("9000", raid.hp.GetStr());
		Transform party = GameObject.Find("Party").transform;
		Assert.Equal(4, party.childCount);
		float[] y = Enumerable.Range(0, 4).Select(i => party.GetChild(i).localPosition.y).ToArray();
		// Children are ordered from the highest y down.
		Assert.Equal(y.OrderByDescending(v => v), y);
	}
}
