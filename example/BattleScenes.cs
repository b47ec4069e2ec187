// The battle scenes and the characters' prefabs.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void RegisterBattle()
	{
		// Registers one character prefab per id from 1 to 20; for i = 3 the path ends in /3 and
		// the root object is named Chara3.
		for (int i = 1; i <= 20; i++)
		{
			// n is declared inside the loop so each factory captures its own name; capturing i
			// would give every factory the value 21 left after the loop.
			string n = "Chara" + i;
			Engine.Prefab("SpriteStudio/Controller/" + i, () =>
			{
				GameObject root = Obj(n);
				Set(root.AddComponent<BattleSSCharaClass>(), "scriptRoot", Add<Script_SpriteStudio_Root>("SSRoot", root.transform));
				return root;
			});
		}

		Engine.RegisterScene("BATTLE", () =>
		{
			Transform canvas = Canvas();
			Image enemy = Img("Enemy", canvas);
			Img("EnemyInner", enemy.transform);
			var bm = Add<NormalBattleManager>("NormalBattleManager", canvas);
			Set(bm, "enemyRect", enemy.GetComponent<RectTransform>());
			Set(bm, "enemyClass", enemy.gameObject.AddComponent<EnemyClass>());
			Set(bm, "warning", Img("Warning", canvas));
			Party(bm, canvas);
		});

		Engine.RegisterScene("RAID_BATTLE", () =>
		{
			Transform canvas = Canvas();
			Party(Add<RaidBattleManager>("RaidBattleManager", canvas), canvas);
		});
	}

	/// <summary>
	/// Adds the party's character manager, parented to a Party object, and links it to the scene's
	/// battle manager.
	/// </summary>
	static void Party(BaseBattleManager bm, Transform canvas)
	{
		var cm = Add<BattleCharaManager>("BattleCharaManager", canvas);
		Set(cm, "parent", Obj("Party", canvas).transform);
		Set(cm, "battleManager", bm);
	}
}
