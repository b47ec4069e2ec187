/*
 * Drives the raid screen through Boot and Engine and checks player fields, scene state and
 * on-screen text after each tap: gacha draws, evolution buys, stamina use and recovery, the
 * three-stamina musou run and last week's ranking rewards. Every test starts from Raid, which goes
 * to the title and then the RAID state. The ranking tests start a RankingServer on a free port and
 * point http_proxy at it. They seed last week's scores with Post, then poll frames with Until
 * until the ranking text or the result popup appears.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;
using STATE = BaseSceneManager.STATE;

public class RaidTests
{
	static void Raid()
	{
		Boot.Title();
		Boot.Go(STATE.RAID);
	}

	[Fact]
	public void GachaDrawsOnceAndManyRaisingTheBonusAndLevel()
	{
		Raid();
		Boot.Tap("Gacha");
		Assert.Equal(STATE.RAID, Boot.State);
		// With no raid points, the single draw leaves the points at zero and shows no result.
		Boot.Tap("GachaOne");
		Assert.True(Boot.P.RaidPoint.IsEqual(new BigInt()));
		Assert.False(Boot.Shown("Result0"));

		int first_level = CsvManager.ReadGachaLevel()[0].count;
		// gacha_count is set one short of the first row's count in the gacha level table, so the
		// next draw reaches that level. That is why gacha_limit becomes 1 and gacha_count goes
		// back to 0.
		Boot.P.gacha_count = first_level - 1;
		Boot.P.RaidPoint.Set(new BigInt(400));
		Boot.Tap("GachaOne");
		// 400 minus one draw leaves 300, so a single draw costs 100 points here.
		Assert.Equal("300", Boot.P.RaidPoint.GetStr());
		Assert.Equal(1, Boot.P.gacha_limit);
		Assert.Equal(0, Boot.P.gacha_count);
		Assert.True(Boot.Shown("Result0"));
		Assert.True(Boot.P.gacha_bonus.IsGreaterEqual(new BigInt(101)));
		// attack must equal a fresh CulAttack result, which holds only if it was recomputed after
		// gacha_bonus changed.
		Assert.True(Boot.P.attack.IsEqual(CharaStateManager.Instance.CulAttack()));

		// With 300 points, the multi-draw offers three draws; tapping it spends all 300 and takes
		// gacha_count from 0 to 3.
		Assert.Equal("3回", Boot.Text("SomeCount"));
		Boot.Tap("GachaSome");
		Assert.True(Boot.P.RaidPoint.IsEqual(new BigInt()));
		Assert.Equal(3, Boot.P.gacha_count);
		Boot.Tap("GachaBack");
		Assert.True(Boot.Shown("Fight"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EvolutionBuySpendsSpOnce()
	{
		Raid();
		Boot.P.RaidPoint.Set(new BigInt(5000));
		Boot.Tap("Gacha");
		Boot.Tap("Buy");
		// The expected balance is 5000 minus the pt of the first gacha chara row. The second Buy
		// must leave it unchanged because chara 0 is already evolved.
		BigInt left = new BigInt(5000);
		left.Sub(CsvManager.ReadGachaChara()[0].pt);
		Assert.True(Boot.P.RaidPoint.IsEqual(left));
		Assert.True(CharaStateManager.Instance.chara[0].isEvl);
		Boot.Tap("Buy");
		Assert.True(Boot.P.RaidPoint.IsEqual(left));
	}

	[Fact]
	public void RaidScreenShowsThePeriodBossAndStaminaAndFightsForOneStamina()
	{
		Raid();
		int id = BossStateManager.Instance.raid_boss_state.id;
		Assert.Equal(CsvManager.ReadStrings("Raid/raid_boss")[id - 1, 1], Boot.Text("BossName"));
		Assert.Contains("〜", Boot.Text("Term"));
		Assert.Equal("10000", Boot.Text("BossHp"));
		Assert.StartsWith("Lv.1", Boot.Text("BossLevel"));
		Assert.Equal(100, GameObject.Find("Gage").GetComponent<RectTransform>().sizeDelta.x);
		Assert.True(Boot.Shown("Stamina3"));
		Assert.Equal("00:00", Boot.Text("RestTime"));
		Boot.Tap("Fight");
		Assert.Equal(STATE.RAID_BATTLE, Boot.State);
		Assert.Equal(2, Boot.P.Stamina);

		Boot.Go(STATE.RAID);
		Assert.False(Boot.Shown("Stamina3"));
		// With 2 of 3 stamina left, the timer counts down from just under three minutes. Musou
		// then opens the recovery popup instead of running.
		Assert.StartsWith("02:5", Boot.Text("RestTime"));
		Boot.Tap("Musou");
		Assert.True(Boot.Shown("RecoverPop"));
		Boot.Tap("RaidShop");
		Assert.Equal(BaseSceneManager.SHOP_STATE.S_RAID, SingletonMonoBehaviour<BaseSceneManager>.Instance.s_state);
	}

	[Fact]
	public void MusouSpendsThreeStaminaAndKillsUntilTheBossHoldsOut()
	{
		Raid();
		CharaStateManager.Instance.chara[0].calculated = new BigInt(1, 6);
		BossStateManager.Instance.raid_item.index[5] = 1;
		Boot.Tap("Musou");
		Assert.Equal(0, Boot.P.Stamina);
		// 11,000,000 of damage and the constant bomb's 200,000 or 2,000,000 kill levels 1 to 11
		// (10,240,000 HP); level 12 (20,480,000) holds out.
		Assert.Equal(12, BossStateManager.Instance.raid_boss_state.level);
		Assert.Equal("2255", Boot.P.RaidPoint.GetStr());
		Assert.Contains("11", Boot.Text("Konkai"));
		Assert.Contains("2255SP", Boot.Text("Kakutoku"));
		Boot.Tap("DairantoClose");
		Engine.Run(0.3f);
		Assert.False(Boot.Shown("DairantoResult"));
	}

	[Fact]
	public void FightWithoutStaminaOffersRecoveryForOneHundredStones()
	{
		Raid();
		// StaminaDate 500 seconds ahead leaves stamina at 0 after a 0.1 second run. With no
		// stones, Fight stays on RAID and opens the recovery popup.
		Boot.P.StaminaDate = DateTime.Now.AddSeconds(500);
		Boot.P.Stone = 0;
		Engine.Run(0.1f);
		Boot.Tap("Fight");
		Assert.Equal(STATE.RAID, Boot.State);
		Assert.StartsWith("スタミナが足りません。100ダイヤ", Boot.Text("RecoverMes"));
		Boot.Tap("RecoverOk");
		Assert.False(Boot.Shown("RecoverPop"));
		Assert.Equal(0, Boot.P.Stamina);

		// With 150 stones, the confirm costs 100, leaving 50, and refills stamina to the full 3.
		Boot.P.Stone = 150;
		Boot.Tap("Recover");
		Assert.Equal("100ダイヤでスタミナを全回復しますか？", Boot.Text("RecoverMes"));
		Boot.Tap("RecoverOk");
		Assert.Equal(50, Boot.P.Stone);
		Assert.Equal(3, Boot.P.Stamina);
	}

	/// <summary>The ranking stand-in on a free local port, reached through http_proxy.</summary>
	public class Ranking : IDisposable
	{
		readonly Microsoft.AspNetCore.Builder.WebApplication app;
		public readonly string url;

		/// <summary>
		/// A listener bound to port 0 on loopback gets a free port from the system and releases it,
		/// and the server then starts on that port. Requests that honour http_proxy reach it until
		/// Dispose clears the variable and stops the server.
		/// </summary>
		public Ranking()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			app = RankingServer.Create(port);
			app.StartAsync().Wait();
			url = "http://127.0.0.1:" + port;
			Environment.SetEnvironmentVariable("http_proxy", url);
		}

		/// <summary>
		/// UseProxy is off because http_proxy points at this same server. The form carries user u,
		/// count c and time t as Unix seconds, and Wait blocks until the post completes.
		/// </summary>
		public void Post(string user, int count, DateTime time) => new HttpClient(new HttpClientHandler { UseProxy = false }).PostAsync(url + "/cgi-bin/sp_btl/add.cgi", new FormUrlEncodedContent(
			new Dictionary<string, string> { ["u"] = user, ["c"] = count.ToString(), ["t"] = new DateTimeOffset(time).ToUnixTimeSeconds().ToString() })).Wait();

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("http_proxy", null);
			app.StopAsync().Wait();
		}
	}

	/// <summary>
	/// Steps one frame at a time, sleeping 5 ms between frames, until done holds or 10 seconds
	/// pass. On timeout it returns silently, so the asserts that follow report the failure.
	/// </summary>
	static void Until(Func<bool> done)
	{
		var clock = Stopwatch.StartNew();
		while (!done() && clock.Elapsed.TotalSeconds < 10)
		{
			Engine.Frame();
			Thread.Sleep(5);
		}
	}

	/// <summary>Ends last week's raid at level old_level with rivals that count more.</summary>
	static void LastWeek(Ranking server, int rivals, int old_level)
	{
		// Posts each rival with 1000 and the player with old_level - 1, all a week back. It also
		// levels boss 99 up old_level - 1 times. For example, old_level 6 gives a count of 5,
		// shown as 5体. It then waits until Rank differs from ReadMessage()[21].
		Boot.Title();
		for (int i = 0; i < rivals; i++) server.Post(Guid.NewGuid().ToString(), 1000, DateTime.Now.AddDays(-7));
		server.Post(Boot.P.UUID, old_level - 1, DateTime.Now.AddDays(-7));
		var old = new RaidBossStateClass(99);
		for (int i = 1; i < old_level; i++) old.LevelUp();
		BossStateManager.Instance.raid_boss_state = old;
		Boot.Go(STATE.RAID);
		Until(() => Boot.Text("Rank") != CsvManager.ReadMessage()[21]);
	}

	[Fact]
	public void RankingSendsTheScoreAndShowsRankTopAndLastWeeksRewards()
	{
		using var server = new Ranking();
		LastWeek(server, 1, 6);
		// One rival with 1000 beats the player's 5, so last week's result is 2nd. This week the
		// player is 1st with a count of 0.
		Assert.Equal("1位", Boot.Text("Rank"));
		Assert.Equal("0体" + CsvManager.ReadMessage()[29], Boot.Text("TopUser1"));
		Until(() => Boot.Shown("RaidResult"));
		Assert.Equal("2位", Boot.Text("ResultRank"));
		Assert.Equal("5体", Boot.Text("ResultCount"));
		Assert.Equal("100000SP", Boot.Text("ResultPoint"));
		Assert.Equal("3000ダイヤ", Boot.Text("ResultMedal"));
		int stone = Boot.P.Stone;
		Boot.Tap("ResultReceive");
		Assert.Equal(stone + 3000, Boot.P.Stone);
		Assert.True(Boot.P.RaidPoint.IsGreaterEqual(new BigInt(100000)));
		Assert.False(Boot.P.IsRaidResult);
	}

	/// <summary>
	/// Every rival outscores the player, so the rank is rivals + 1: 1st, 3rd, 10th and 51st.
	/// old_level 1 means a count of 0, so no popup shows, both texts stay null and IsRaidResult is
	/// false.
	/// </summary>
	[Theory]
	[InlineData(0, 100, "1001000SP", "10000ダイヤ")]
	[InlineData(2, 2, "10000SP", "1000ダイヤ")]
	[InlineData(9, 300, "1000SP", "600ダイヤ")]
	[InlineData(50, 2, "100SP", "0ダイヤ")]
	[InlineData(0, 1, null, null)]
	public void LastWeeksRewardsFollowRankAndLevel(int rivals, int old_level, string point, string medal)
	{
		using var server = new Ranking();
		LastWeek(server, rivals, old_level);
		// Waits for either outcome: the result popup, or IsRaidResult turning false when nothing
		// is awarded.
		Until(() => Boot.Shown("RaidResult") || !Boot.P.IsRaidResult);
		Assert.Equal(point, Boot.Text("ResultPoint"));
		Assert.Equal(medal, Boot.Text("ResultMedal"));
		Assert.Equal(point != null, Boot.P.IsRaidResult);
	}
}
