// The host's raid screen and gacha scenes with their popups and the evolution board.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static void RegisterRaid()
	{
		// The three popup prefabs are built once, when the scenes are registered, and the scene
		// builders below capture these locals, so every RAID or GACHA load hands the same prefab
		// objects to its managers.
		GameObject musou = Engine.Prefab(null, () => {
			GameObject g = Obj("DairantoResult");
			var d = g.AddComponent<DairantoResultClass>();
			d.konkai = Txt("Konkai", g.transform);
			d.kakutoku = Txt("Kakutoku", g.transform);
			Set(d, "close", Btn("DairantoClose", g.transform));
			return g;
		});
		GameObject result = Engine.Prefab(null, () => {
			GameObject g = Obj("RaidResult");
			var r = g.AddComponent<RaidResultClass>();
			r.term = Txt("ResultTerm", g.transform);
			r.rank = Txt("ResultRank", g.transform);
			r.count = Txt("ResultCount", g.transform);
			r.point = Txt("ResultPoint", g.transform);
			r.medal = Txt("ResultMedal", g.transform);
			Set(r, "receive", Btn("ResultReceive", g.transform));
			return g;
		});
		GameObject board = Engine.Prefab(null, () => {
			GameObject g = Obj("EvlBoard");
			var b = g.AddComponent<RaidEvlBoard>();
			b.names = Txt("EvlName", g.transform);
			b.desc = Txt("EvlDesc", g.transform);
			b.stone = Txt("EvlStone", g.transform);
			b.buy = Btn("Buy", g.transform);
			// The evolution board shows two character images, EvlChara0 and EvlChara1.
			b.chara = new[] { Img("EvlChara0", g.transform), Img("EvlChara1", g.transform) };
			return g;
		});

		Engine.RegisterScene("RAID", () => {
			Transform canvas = Canvas();
			var rrm = Add<RaidReferManager>("RaidReferManager", canvas);
			Transform t = rrm.transform;
			rrm.kaihuku = Btn("Recover", t);
			rrm.fight_conf = Btn("Fight", t);
			rrm.muso_conf = Btn("Musou", t);
			rrm.shop = Btn("RaidShop", t);
			rrm.term = Txt("Term", t);
			rrm.boss_name = Txt("BossName", t);
			rrm.desc = Txt("BossDesc", t);
			rrm.max_taoseru = Txt("MaxTaoseru", t);
			rrm.rank = Txt("Rank", t);
			rrm.point = Txt("RaidPoint", t);
			rrm.hp = Txt("BossHp", t);
			rrm.level = Txt("BossLevel", t);
			rrm.rest_time = Txt("RestTime", t);
			// Range(1, 3) yields 1, 2 and 3, so the texts are TopUser1 to TopUser3.
			rrm.top_user = Enumerable.Range(1, 3).Select(i => Txt("TopUser" + i, t)).ToArray();
			rrm.chara = Img("RaidBoss", t);
			rrm.gage = Img("Gage", t).gameObject.AddComponent<GageClass>();
			// Three stamina icons, Stamina1 to Stamina3; RaidReferManager.StaminaUpdate(n) shows
			// the first n of them.
			rrm.stamina = Enumerable.Range(1, 3).Select(i => Img("Stamina" + i, t).gameObject).ToArray();
			rrm.RaidResult = result;
			rrm.hosyu_pop = Obj("HosyuPop", canvas);
			// Reloads as the GACHA scene through the scene manager singleton, leaving its state at
			// RAID.
			Btn("Gacha", t, () => SingletonMonoBehaviour<BaseSceneManager>.Instance.ChangeGacha());

			GameObject pop = Obj("RecoverPop", canvas);
			var rc = pop.AddComponent<RecoverClass>();
			rc.mes = Txt("RecoverMes", pop.transform);
			Set(rc, "ok", Btn("RecoverOk", pop.transform));
			Set(rc, "cancel", Btn("RecoverCancel", pop.transform));
			// The stamina popup starts hidden; its ok and cancel buttons hide it again rather than
			// destroy it.
			pop.SetActive(false);

			// RaidManager is given the musou result prefab, the screen's references and the
			// stamina popup.
			var rm = Add<RaidManager>("RaidManager", canvas);
			rm.result = musou;
			rm.rrm = rrm;
			rm.kaihuku = rc;
		});

		Engine.RegisterScene("GACHA", () => {
			// A null parent puts GachaResultManager at the scene root, outside the canvas.
			Add<GachaResultManager>("GachaResultManager", null);	// 一度目だけ残り、シーンをまたぐ
			var gm = Add<GachaManager>("GachaManager", Canvas());
			Transform t = gm.transform;
			gm.point = Txt("GachaPoint", t);
			gm.one_count = Txt("OneCount", t);
			gm.one_point = Txt("OnePoint", t);
			gm.one_button = Btn("GachaOne", t);
			gm.some_count0 = Txt("SomeCount0", t);
			gm.some_count = Txt("SomeCount", t);
			gm.some_point = Txt("SomePoint", t);
			gm.some_button = Btn("GachaSome", t);
			gm.header = Img("GachaHeader", t);
			// Six result boards, Result0 to Result5, each holding texts named after its index,
			// such as Result2Count and Result2Percent.
			gm.result = Enumerable.Range(0, 6).Select(i => {
				var r = Add<GachaResultBoard>("Result" + i, t);
				r.count = Txt("Result" + i + "Count", r.transform);
				r.percent = Txt("Result" + i + "Percent", r.transform);
				return r;
			}).ToArray();
			gm.back = Btn("GachaBack", t);
			// Two level texts, GachaLevel1 and GachaLevel2, kept in one array.
			gm.gacha_level = new[] { Txt("GachaLevel1", t), Txt("GachaLevel2", t) };
			gm.gacha_rest = Txt("GachaRest", t);
			gm.board = board;
			gm.contents = Obj("Contents", t).transform;
		});
	}
}
