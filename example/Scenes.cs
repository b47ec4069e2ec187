// The host's scene and prefab definitions: what the game's Unity scene files would hold, with the inspector's wiring.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Prefabs shared by scene builders: arrow goes to the tutorial manager, welcome and review to
	/// the title manager.
	/// </summary>
	static GameObject welcome, review, arrow;

	public static void Register()
	{
		// The prefab fields are filled before any scene is registered, so no builder below can
		// read them while still null.
		arrow = Engine.Prefab(null, () => { GameObject g = Obj("Arrow"); g.AddComponent<Image>(); g.AddComponent<ArrowClass>(); return g; });
		welcome = Engine.Prefab(null, Welcome);
		review = Engine.Prefab(null, Review);
		// The splash scene has no canvas: SplashManager sits at the scene root with the Splash
		// image as its child.
		Engine.RegisterScene("Splash", () => Img("Splash", Add<SplashManager>("SplashManager", null).transform));
		Engine.RegisterScene("Start", StartScene);
		Engine.RegisterScene("Story", Story);
		Engine.RegisterScene("TITLE", Title);
		Engine.RegisterScene("FARM", Farm);
		// Twenty texts, Chara1 to Chara20, one per character; each Canvas() call finds the canvas
		// made by the first, so all share it.
		Engine.RegisterScene("REINFORCE", () => Add<ReinforceManager>("ReinforceManager", Canvas()).chara_text =
			Enumerable.Range(1, 20).Select(i => Txt("Chara" + i, Canvas())).ToArray());
		Engine.RegisterScene("SHOP", Shop);
		Engine.RegisterScene("OTHER", () => Canvas());
		// The battle and raid scenes come from RegisterBattle and RegisterRaid.
		RegisterBattle();
		RegisterRaid();
	}

	public static GameObject Obj(string name, Transform parent = null)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent);
		return g;
	}

	public static T Add<T>(string name, Transform parent) where T : Component => Obj(name, parent).AddComponent<T>();
	public static Text Txt(string name, Transform parent) => Add<Text>(name, parent);
	public static Image Img(string name, Transform parent) => Add<Image>(name, parent);

	public static Button Btn(string name, Transform parent, UnityAction click = null)
	{
		GameObject g = Img(name, parent).gameObject;
		var b = g.AddComponent<Button>();
		// The listener is added only when a click action is given.
		if (click != null) b.onClick.AddListener(click);
		return b;
	}

	/// <summary>Sets a private [SerializeField] field, as the inspector does.</summary>
	public static void Set(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

	/// <summary>The scene's root object; it goes with the scene.</summary>
	public static Transform Canvas() => (GameObject.Find("Canvas") ?? Obj("Canvas")).transform;

	static void StartScene()
	{
		Add<StateFileManager>("StateFileManager", null);
		Add<CharaStateManager>("CharaStateManager", null);
		Add<BossStateManager>("BossStateManager", null);
		Add<ProductStateManager>("ProductStateManager", null);
		Add<SceneManager>("SceneManager", null);

		var tab = Add<TabManager>("TabManager", null);
		// Seven tabs in the order of BaseSceneManager.STATE from TITLE to OTHER; each name gives a
		// button and two sprite names, such as tab_farm_off and tab_farm_on.
		string[] tabs = { "tab_title", "tab_farm", "tab_battle", "tab_reinforce", "tab_raid", "tab_shop", "tab_other" };
		tab.btn = tabs.Select(n => Btn(n, tab.transform)).ToArray();
		tab.off_tex = tabs.Select(n => new Sprite { name = n + "_off" }).ToArray();
		tab.on_tex = tabs.Select(n => new Sprite { name = n + "_on" }).ToArray();
		tab.attack_per_second = Obj("AttackPerSecond", tab.transform);

		var gm = Add<GameManager>("GameManager", null);
		Set(gm, "app_version", "1.0");
		gm.money_text = Txt("Money", gm.transform);
		// The attack text lives under the AttackPerSecond object, so it shows and hides with it.
		gm.attack_text = Txt("Attack", tab.attack_per_second.transform);

		var tm = Add<TutorialManager>("TutorialManager", null);
		// Set writes by reflection on the runtime type; GetField finds no private field declared
		// in a base class, and a name it cannot find makes SetValue throw NullReferenceException.
		Set(tm, "navi", Btn("Navi", tm.transform).GetComponent<Image>());
		Set(tm, "arrow", arrow);
		Set(tm, "black", Enumerable.Range(0, 12).Select(i => Img("Mask" + i, tm.transform)).ToArray());
		Set(tm, "wall", Obj("Wall", tm.transform));
		Set(tm, "initTargetVec", new Vector2(200, -100));
	}

	static void Story()
	{
		Transform canvas = Canvas();
		// The story scene's root is a button under the canvas that carries the StoryManager; the
		// scroll, image and start button are its children.
		GameObject g = Btn("Story", canvas).gameObject;
		var story = g.AddComponent<StoryManager>();
		Set(story, "story", Obj("StoryScroll", g.transform).transform);
		Set(story, "image", Img("StoryImage", g.transform));
		Set(story, "start", Btn("StartButton", g.transform));
		Btn("SkipTutorial", g.transform, story.SkipTutorial);
	}

	static void Title()
	{
		Transform canvas = Canvas();
		GameObject g = Btn("TitleManager", canvas).gameObject;
		var title = g.AddComponent<TitleManager>();
		title.welcome = welcome;
		title.review = review;
		// Four debug buttons under the canvas, each built by Debug and calling one of the title
		// manager's methods.
		Set(title, "debugBtns", new System.Collections.Generic.List<GameObject> {
			Debug("ResetVersion", "ResetText", title.ResetVersion), Debug("UpMoney", "MoneyText", title.UpMoney),
			Debug("UpStone", "StoneText", title.UpStone), Debug("UpPoint", "PointText", title.UpPoint) });
	}

	static GameObject Debug(string button, string text, UnityAction click)
	{
		// The button goes under the canvas with a child text captioned with the button's name, so
		// Debug(UpMoney, MoneyText, …) yields button UpMoney with child MoneyText reading UpMoney.
		Button b = Btn(button, Canvas(), click);
		Txt(text, b.transform).text = button;
		return b.gameObject;
	}

	static GameObject Welcome()
	{
		GameObject g = Obj("WelcomePop");
		var pop = g.AddComponent<WelcomPopClass>();
		pop.num = Txt("EarnedMoney", g.transform);
		pop.ContinueTime_num = Txt("ContinueTime", g.transform);
		pop.Extension = Btn("Extension", g.transform);
		pop.close = new System.Collections.Generic.List<Button> { Btn("WelcomeClose", g.transform), Btn("WelcomeBack", g.transform) };
		return g;
	}

	static GameObject Review()
	{
		GameObject g = Obj("ReviewPop");
		var pop = g.AddComponent<ReviewPopClass>();
		Set(pop, "kyoryoku", Btn("Review", g.transform));
		Set(pop, "kondo", Btn("Later", g.transform));
		Set(pop, "never", Btn("Never", g.transform));
		return g;
	}

	static void Farm()
	{
		GameObject map = Add<PinchScalingManager>("Map", Canvas()).gameObject;
		Btn("MapItem", map.transform);
		// SISETSU opens the SHOP scene with the farm shop state selected.
		Btn("SISETSU", map.transform, () => BaseSceneManager.ChangeState(BaseSceneManager.SHOP_STATE.S_FARM));
		Btn("Present1", map.transform).gameObject.AddComponent<PresentClass>();
		Btn("Present2", map.transform).gameObject.AddComponent<PresentClass>();
	}

	static void Shop()
	{
		Transform canvas = Canvas();
		Btn("LevelBuy", canvas);
		// Two boards, Board1 and Board2, each given its buy button Buy1 or Buy2; the buttons sit
		// under the canvas, not under their boards.
		for (int i = 1; i <= 2; i++) Add<ShopFarmBoardClass>("Board" + i, canvas).buy = Btn("Buy" + i, canvas);
	}
}
