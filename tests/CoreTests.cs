/*
 * Tests BigInt arithmetic and formatting, the shipped CSV tables, and the player, character and
 * boss state classes on fresh objects. Two tests first boot the game with Boot.Title, so the
 * managers hold loaded data, before checking attack sums and the product reset.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests
{
	static BigInt Big(string s) => new BigInt(s);

	[Fact]
	public void BigIntMultipliesByTheFloatsDecimalAndDropsTheFraction()
	{
		var a = new BigInt(100);
		// 100 × 1.15 = 115; a second step gives 132.25, and the fraction is dropped to leave 132.
		a.Mul(1.15f);
		Assert.Equal("115", a.GetStr());
		a.Mul(1.15f);
		Assert.Equal("132", a.GetStr());
		var small = new BigInt(3);
		// 3 × 0.05 = 0.15, which truncates to zero.
		small.Mul(0.05f);
		Assert.True(small.IsEqual(new BigInt()));
		// The second argument is a power of ten, so 1 with 6 equals 1000000.
		Assert.True(new BigInt(1, 6).IsEqual(new BigInt(1000000)));
	}

	[Fact]
	public void BigIntGetStrNamesEachStepOfTenToTheTwelve()
	{
		BigInt a = Big("1234567890123456");
		// 1234567890123456 has 16 digits, so the top four sit above 10^12. The first flag appends
		// the lower twelve digits, and the default also breaks the line before them.
		Assert.Equal("1234兆", a.GetStr(false, false));
		Assert.Equal("1234兆567890123456", a.GetStr(true, false));
		Assert.Equal("1234兆\n567890123456", a.GetStr());
		// Twelve digits take no unit name.
		Assert.Equal("999999999999", Big("999999999999").GetStr(false, false));
		Assert.Equal("5抒", Big("5" + new string('0', 24)).GetStr(false, false));
		Assert.Equal("1000∞∞", Big("1" + new string('0', 123)).GetStr(false, false));
	}

	[Fact]
	public void BigIntRatesIntsAndDigitChanges()
	{
		Assert.Equal(0.25f, new BigInt(400).GetRate(new BigInt(100)), 4);
		// A zero receiver gives 0 rather than dividing.
		Assert.Equal(0f, new BigInt().GetRate(new BigInt(5)));
		// Values beyond int range clamp to int.MaxValue.
		Assert.Equal(int.MaxValue, Big("99999999999999").GetInt());
		var a = new BigInt(99);
		// Checking reports true only once after the digit count moves from 2 to 3, then false
		// until it changes again.
		Assert.False(a.CheckDigitChange());
		a.Add(new BigInt(1));
		Assert.True(a.CheckDigitChange());
		Assert.False(a.CheckDigitChange());
	}

	[Fact]
	public void ShippedTablesHoldTheRowsTheScriptsIndex()
	{
		ProductRelease[] products = CsvManager.ReadProductRelease();
		Assert.True(products.Length >= 107);
		Assert.Contains(products.Take(107), p => p.value_stone == 0 && p.value.IsEqual(new BigInt()));
		Assert.Equal(255, CsvManager.ReadBossManage().Length);
		Assert.Equal(20, CsvManager.ReadArrangement("arrangement").Length);
		Assert.Equal(20, CsvManager.ReadGachaChara().Length);
		for (int i = 1; i <= 20; i++) Assert.NotEmpty(CsvManager.ReadCharaReinforce("chara" + i.ToString("D2")));
		Assert.True(CsvManager.ReadCharaReinforce("chara01")[0].release_price.IsEqual(new BigInt()));
		string[] mes = CsvManager.ReadMessage();
		foreach (int i in new[] { 0, 16, 21, 22, 23, 26, 27, 28, 29, 30, 31, 32 }) Assert.NotEqual("", mes[i]);
		// Throws FormatException if mes[23] is not a valid date format.
		DateTime.Now.ToString(mes[23]);
		RaidList[] raid = CsvManager.ReadRaidList();
		Assert.Contains(raid, r => r.start <= DateTime.Now && DateTime.Now < r.start.AddDays(7));
		Assert.All(raid, r => Assert.Equal(DayOfWeek.Monday, r.start.DayOfWeek));
		string[,] boss = CsvManager.ReadStrings("Raid/raid_boss");
		Assert.Equal(boss.GetLength(0), Resources.LoadAll<Sprite>("Sprites/Battle/RaidBoss_tmp").Length);
		Assert.Equal(new[] { 200, 300 }, CsvManager.ReadRaidItemDairanto().Take(2).Select(d => d.count));
	}

	[Fact]
	public void StaminaCountsFromTheLaterOfNowAndItsDate()
	{
		var p = new PlayerState();
		p.UseStamina();
		Assert.Equal(2, p.Stamina);
		// The first use sets the date 180 s ahead; the range allows for elapsed time.
		Assert.InRange((p.StaminaDate - DateTime.Now).TotalSeconds, 178, 180);
		p.UseStamina();
		// The second use adds 180 s to the future date rather than to now.
		Assert.InRange((p.StaminaDate - DateTime.Now).TotalSeconds, 358, 360);
	}

	[Fact]
	public void ReviewIsAskedFromTheFifthReturnUntilAButtonSets999()
	{
		var p = new PlayerState();
		// The fifth and sixth calls ask, so each call counts one return.
		Assert.Equal(new[] { false, false, false, false, true, true }, Enumerable.Range(0, 6).Select(_ => p.IsPopUpReview()));
		p.LaunchCount = 999;
		Assert.False(p.IsPopUpReview());
	}

	[Fact]
	public void CharacterLevelLimitAndBuyMoveItsPriceAndPower()
	{
		var c = new CharaState();
		c.Buy(new BigInt(100), new BigInt(10), 1f);
		Assert.Equal(1, c.limit);
		c.LevelUp(new BigInt(10), new BigInt(2));
		Assert.Equal(2, c.level);
		// The level-up grows the price by 1.15, from 100 to 115.
		Assert.Equal("115", c.price.GetStr());
		Assert.Equal("40", c.calculated.GetStr());
		c.LimitUp(1.5f, new BigInt(500), 1f);
		Assert.Equal(2, c.limit);
		// Raising the limit resets the level to 1 and takes the new price.
		Assert.Equal(1, c.level);
		Assert.Equal("500", c.price.GetStr());
		Assert.Equal("30", c.power.GetStr());
		var ex = new ExCharaState(0, 0);
		ex.LimitUp(3);
		Assert.Equal(1, ex.limit);
		Assert.Equal(3, ex.x_attack);
	}

	[Fact]
	public void AttackSumsTheCharactersTimesRareCharactersAndGachaBonus()
	{
		Boot.Title();
		CharaStateManager m = CharaStateManager.Instance;
		BigInt normal = m.CulNormalAttack();
		m.ex_chara[0].LimitUp(2);
		BigInt expected = new BigInt(normal);
		// One rare character at x_attack 2 makes CulAttack three times the normal sum.
		expected.Mul(3);
		Assert.True(m.CulAttack().IsEqual(expected));
		Boot.P.gacha_bonus = new BigInt(150);
		m.SetGachaBonus();
		expected = new BigInt(normal);
		// gacha_bonus reads as a percent: 150 gives ×1.5, and 10^8 gives ×10^6.
		expected.Mul(1.5f);
		Assert.True(m.CulNormalAttack().IsEqual(expected));
		Boot.P.gacha_bonus = new BigInt(1, 8);
		m.SetGachaBonus();
		expected = new BigInt(normal);
		expected.Mul(1000000);
		Assert.True(m.CulNormalAttack().IsEqual(expected));
	}

	[Fact]
	public void BossesAndRaidBossesGrow()
	{
		var boss = new BossStateClass(1, new BigInt(1000), new BigInt(1000), 0, 3);
		boss.SetNextEnemy();
		Assert.Equal("1150", boss.hp.GetStr());
		BossManageClass row = CsvManager.ReadBossManage()[1];
		boss.SetInitEnemy(row);
		Assert.Equal(2, boss.id);
		Assert.True(boss.hp.IsEqual(row.small_hp));
		Assert.Equal(row.max_small_count, boss.small_count);
		var raid = new RaidBossStateClass(1);
		raid.LevelUp();
		raid.LevelUp();
		Assert.Equal(3, raid.level);
		// Raid HP doubles per level: 10000, 20000, 40000.
		Assert.Equal("40000", raid.hp.GetStr());
	}

	[Fact]
	public void ProductResetFreesTheLinesThatCostNothingAndVolumeReachesSound()
	{
		Boot.Title();
		ProductStateManager.Instance.ResetProductState();
		ProductRelease[] data = CsvManager.ReadProductRelease();
		for (int i = 0; i < 107; i++)
			Assert.Equal(data[i].value_stone == 0 && data[i].value.IsEqual(new BigInt()) ? 2 : 0, ProductStateManager.Instance.product[i].status);
		new Volume().SetBgm(0.3f);
		Assert.Equal(0.3f, GameObject.Find("Sound").GetComponent<AudioSource>().volume);
	}
}
