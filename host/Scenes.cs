using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes the game loads, as plain lists of objects and the game's components on them, named
/// as the code finds them; and the host's inspector, which gives every public field a scene would
/// have set an object of its own (a singleton's field the scene's one, a prefab field an asset).
/// </summary>
public static class Scenes
{
	public const string Loading = "LoadingScene";
	static string serverAddress;

	// The types whose instance the code asks for: one object each in the scene that holds them.
	static readonly HashSet<Type> Singletons = new HashSet<Type>(typeof(GameManager).Assembly.GetTypes()
		.Where(t => t.GetProperty("instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy) != null && t != typeof(Obj_Popup) && t != typeof(ObjectLoading) && t != typeof(MenuItemBuyPop)));

	// Fields that hold a prefab, which the code copies with Instantiate; each copy is a button in a
	// list that can be dragged.
	static readonly HashSet<string> PrefabFields = new HashSet<string> {
		"EnemyOBJ", "PartyPlayerPrefabs", "FireWorkAOBJ", "PVPEnemyOBJ", "mBaseBombPrefab", "mBaseTwinkleTxtPrifab",
		"mTxtComboEffect_Good", "mTxtComboEffect_Greate", "mTxtComboEffect_Perfect", "mTxtComboEffect_Excellent",
		"MissionListBTN", "QuestListBTN", "MercenaryListBTN", "ItemBtnLayer", "ServerListPrefab", "mPowerTextAni", "RuneOBJ",
		"mCharThumbnail_prefab", "prefab_BaseHeroFullSize", "mObj_Sprite", "mBubblePrefab", "mPartyPlayer_prefab", "mDeleteBtn_prefab" };

	static readonly HashSet<string> OwnerLinks = new HashSet<string> { "ShopInvenExtendCon", "ShopManaRecuCon", "PartyBossCon" };

	// Components the code takes from the object of a field, beside the field's own.
	static readonly Dictionary<string, Type[]> Needs = new Dictionary<string, Type[]> {
		{ "CompanyLogo", new[] { typeof(UISprite) } },
		{ "QuestListBTN", new[] { typeof(QuestListBTNControl) } },
		{ "MercenaryListBTN", new[] { typeof(MercenaryListBTNControl) } },
		{ "mParent_ThumbnailList", new[] { typeof(UIPanel), typeof(UIDraggablePanel) } },
		{ "mObj_PvPUserListParent", new[] { typeof(UIPanel) } },
		{ "mSheild", new[] { typeof(BoxCollider), typeof(UIButtonMessage) } },
		{ "mObj_PageTitle_Right", new[] { typeof(BoxCollider), typeof(UIButtonMessage) } },
		{ "Button_OK", new[] { typeof(BoxCollider) } },
		{ "Button_NO", new[] { typeof(BoxCollider) } },
		{ "mlb_Contents", new[] { typeof(BoxCollider) } },
		{ "Stone_Effect", new[] { typeof(Animation) } },
		{ "CharImg", new[] { typeof(TweenColor) } },
		{ "scr_turnTextNumMesh", new[] { typeof(TweenColor) } },
		{ "mBGTest_scale", new[] { typeof(TweenColor) } },
		{ "TweenArea", new[] { typeof(UISprite) } },
		{ "ThumbnailBTN", new[] { typeof(ClickThumbnail) } },
		{ "MercThumnail", new[] { typeof(ClickThumbnail) } } };

	// Arrays the code indexes, by field, with their length.
	static readonly Dictionary<string, int> ArrayLength = new Dictionary<string, int> {
		{ "m_EnemyDebuffSprList", 6 }, { "m_PlayerBuffSprList", 5 }, { "FeverMat", 5 }, { "HeroThumnailList", 6 },
		{ "Stone_Spr", 6 }, { "Hero_Thumnail", 6 }, { "BallEffect", 6 }, { "MapMat", 5 } };

	// Prefabs that Resources.Load gives, by path, with the components the code takes from them.
	static readonly Dictionary<string, Type[]> Prefabs = new Dictionary<string, Type[]> {
		{ "UI_OBJ/pObjList_Parent", new[] { typeof(UIPanel), typeof(UIDraggablePanel) } },
		{ "UI_OBJ/Obj_Gacha/pSheild", new[] { typeof(BoxCollider), typeof(UIButtonMessage) } },
		{ "UI_OBJ/ControllBTN", new[] { typeof(Controller_Button), typeof(BoxCollider) } },
		{ "objMainChar_1", new[] { typeof(MainCharControl) } },
		{ "objMainChar_2", new[] { typeof(MainCharControl) } },
		{ "objMainChar_3", new[] { typeof(MainCharControl) } },
		{ "UI_OBJ/Obj_UISprite", new[] { typeof(UISprite) } },
		{ "UI_OBJ/ObjSliceSprite_MainUI", new[] { typeof(UISlicedSprite) } },
		{ "UI_OBJ/Obj_PageTitle", new[] { typeof(Obj_PageTitle) } },
		{ "UI_OBJ/Obj_CommonMenuBtn", new[] { typeof(Obj_CommonBtn), typeof(UIButtonMessage) } },
		{ "UI_OBJ/Obj_CharThumbnail", new[] { typeof(Obj_CharThumbnail) } },
		{ "UI_OBJ/Obj_Label", new[] { typeof(MultiLanguageLabel) } },
		{ "UI_OBJ/Obj_MailBox/Obj_MailListbtn", new[] { typeof(Obj_MailListBtn) } },
		{ "UI_OBJ/Obj_FriendListBtn", new[] { typeof(Obj_FriendListBtn), typeof(UIButtonMessage) } },
		{ "UI_OBJ/PvP/Obj_PvPUser", new[] { typeof(Obj_PvPUser), typeof(UIButtonMessage) } },
		{ "SoundManager", new[] { typeof(SoundManager) } },
		{ "VoiceManager", new[] { typeof(VoiceManager) } },
		{ "ThumbnailAtlas", new[] { typeof(UIAtlas), typeof(ThumbnailAtlasControl) } },
		{ "ThumbnailAtlas2", new[] { typeof(UIAtlas), typeof(ThumbnailAtlasControl) } } };

	// The message each of these prefabs' buttons sends, to itself until the code points it elsewhere.
	static readonly Dictionary<string, string> RowClicks = new Dictionary<string, string> {
		{ "UI_OBJ/PvP/Obj_PvPUser", "ClickMe" }, { "UI_OBJ/Obj_CommonMenuBtn", "ClickMe" }, { "UI_OBJ/Obj_Gacha/pSheild", "ClickBack" } };

	// The events at the end of the animation clips: the method each calls on its object.
	static readonly Dictionary<string, string> ClipEvents = new Dictionary<string, string> {
		{ "DisAppear_scaleMax1.1", "DisAppearAni_end" }, { "MissionOut", "NextPage" },
		{ "QuestOut", "NextPage" }, { "MercenaryOut", "NextPage" }, { "PartyBossOut", "NextPage" },
		{ "ResultPanelControl", "StartResult" } };

	/// <summary>The inspector's GameManager.m_bNormalLogin: off, the game signs in through the store SDK.</summary>
	public static bool NormalLogin = true;
	/// <summary>The inspector's CMData.mPuzzle_DungeonRaid: on, battles are played on the raid board.</summary>
	public static bool DungeonRaid;

	public static void Register(string address)
	{
		serverAddress = address;
		EngineHost.RegisterScene(Loading, BuildLoading);
		EngineHost.RegisterScene("MenuScene", BuildMenu);
		EngineHost.RegisterScene("GameScene", BuildGame);
		foreach (var clip in ClipEvents) EngineHost.RegisterAnimationEvent(clip.Key, clip.Value);
		foreach (var prefab in Prefabs)
			EngineHost.RegisterPrefab(prefab.Key, () =>
			{
				GameObject go = Add(prefab.Key.Substring(prefab.Key.LastIndexOf('/') + 1), null, prefab.Value);
				// A row that is a button sends its click to itself.
				if (RowClicks.TryGetValue(prefab.Key, out string click))
				{
					go.GetComponent<UIButtonMessage>().target = go;
					go.GetComponent<UIButtonMessage>().functionName = click;
				}
				return go;
			});
	}

	public static GameObject Add(string name, GameObject parent, params Type[] types)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type type in types) go.AddComponent(type);
		return go;
	}

	// A button: a tap sends the function to the target.
	static GameObject Button(string name, GameObject parent, GameObject target, string function)
	{
		GameObject button = Add(name, parent, typeof(UIButtonMessage));
		button.GetComponent<UIButtonMessage>().target = target;
		button.GetComponent<UIButtonMessage>().functionName = function;
		return button;
	}

	// An object of its own for each of these singletons, under the root.
	static void AddEach(GameObject root, params Type[] types)
	{
		foreach (Type type in types) Add(type.Name, root, type);
	}

	// The loading scene: the managers that live through the whole game, and the loading screen.
	static void BuildLoading()
	{
		GameObject game = Add("GameManager", null, typeof(GameManager), typeof(dbAccess), typeof(SkillManager), typeof(PVPEnemyManager));
		game.GetComponent<GameManager>().m_bNormalLogin = NormalLogin;
		foreach (Type type in new[] { typeof(ServerManager), typeof(CMData), typeof(SaveLoadManager), typeof(UIManager),
			typeof(PaymentManager), typeof(InventoryManager), typeof(PartyManager), typeof(MissionQuestManager), typeof(ShopManager),
			typeof(ExptableManager), typeof(EnemyManager), typeof(ResultDataManager), typeof(PlayerBuffManager), typeof(FriendManager),
			typeof(MercenaryManager), typeof(API91COMEventListener), typeof(DownJoyEventListener),
			typeof(BaiduEventListener), typeof(UCGameSdk), typeof(DownLoadAssetBudle) })
			Add(type.Name, null, type);
		GameObject.Find("CMData").GetComponent<CMData>().mPuzzle_DungeonRaid = DungeonRaid;
		Add("ServerListManager", null, typeof(ServerListManager)).GetComponent<ServerListManager>().mUseURL = serverAddress;

		GameObject main = Add("MainOBJ", null);
		Add("Logo", main, typeof(Controller_Logo));
		LoadingControl loading = Add("LoadingControl", main, typeof(LoadingControl)).GetComponent<LoadingControl>();
		loading.MainOBJ = main;
		loading.StartImg = Button("StartImg", loading.gameObject, loading.gameObject, "ClickStart");
		Add("SelectServer", main, typeof(SelectServerControl));
		AddEach(main, typeof(LoadingPop), typeof(LoadExitPop), typeof(ErrorPopup), typeof(ServerCheckPop));
	}

	// The managers and the loading screen's parts, which no other scene holds.
	static readonly Type[] LoadingTypes = { typeof(GameManager), typeof(dbAccess), typeof(SkillManager), typeof(ServerManager),
		typeof(CMData), typeof(SaveLoadManager), typeof(UIManager), typeof(PaymentManager), typeof(InventoryManager), typeof(PartyManager),
		typeof(MissionQuestManager), typeof(ShopManager), typeof(ExptableManager), typeof(EnemyManager), typeof(ResultDataManager),
		typeof(PlayerBuffManager), typeof(FriendManager), typeof(MercenaryManager), typeof(PVPEnemyManager), typeof(API91COMEventListener),
		typeof(DownJoyEventListener), typeof(BaiduEventListener), typeof(UCGameSdk), typeof(DownLoadAssetBudle), typeof(ServerListManager),
		typeof(LoadingControl), typeof(LoadingPop), typeof(SoundManager), typeof(VoiceManager) };

	// The battle's parts; the popups that every scene shows are in both the menu and the battle.
	static readonly Type[] GameTypes = { typeof(mg_dungeon), typeof(GameUIManager), typeof(mg_puzzle_cross), typeof(Puzzle_DungeonRaid),
		typeof(GameCrystalShopPop) };
	static readonly Type[] SharedTypes = { typeof(Page_StandBy), typeof(ServerCheckPop), typeof(ErrorPopup), typeof(LoadExitPop),
		typeof(MenuQuickMenuPop) };

	static readonly Dictionary<Type, string> Names = new Dictionary<Type, string> {
		{ typeof(MissionListPanelControl), "1.Mission-List" }, { typeof(SpecialMissionListPanelControl), "1.Mission-List-Special" },
		{ typeof(MercenaryPanelControl), "1.Mission-Mercenary" } };

	// The menus: every page and popup the code asks for by instance, under "MenuUI".
	static void BuildMenu()
	{
		GameObject menu = Add("MenuUI", null);
		foreach (Type type in Singletons.Except(LoadingTypes).Except(GameTypes).OrderBy(t => t.Name))
			Add(Names.TryGetValue(type, out string name) ? name : type.Name, menu, type);
		Add("Obj_Popup_RetryCancel", menu, typeof(Obj_Popup));
		ResultPanelControl.instance.gameObject.AddComponent<Animation>();
		Page_HeroList heroList = Add("Page_HeroList", menu, typeof(Page_HeroList)).GetComponent<Page_HeroList>();
		Page_HeroListBox.instance.mHeroList = heroList;
		PageManager.instance.mHeroListPage = heroList;
		Page_Login.instance.mNextPage_PageManger = PageManager.instance.gameObject;
		Page_SelectMainChar select = Add("Page_SelectMainChar", menu, typeof(Page_SelectMainChar)).GetComponent<Page_SelectMainChar>();
		Page_Login.instance.mNextPage_SelectNainChar = select.gameObject;
		select.mBtn_Char1 = Button("Char1", select.gameObject, select.gameObject, "ClickSelectChar");
		select.mBtn_Char2 = Button("Char2", select.gameObject, select.gameObject, "ClickSelectChar");
		select.mBtn_Char3 = Button("Char3", select.gameObject, select.gameObject, "ClickSelectChar");
	}

	// The battle.
	static void BuildGame()
	{
		GameObject game = Add("GameUI", null);
		foreach (Type type in GameTypes.Concat(SharedTypes))
			Add(type.Name, game, type);
		Add("UICamera", game, typeof(CameraShake));
		// The targets of the gold and runes that fall from enemies, found by their tags.
		foreach (string tag in new[] { "RuneSpr", "MoneySpr" }) Add(tag, game).tag = tag;
	}

	/// <summary>
	/// The inspector: each public field of the game's components that a scene would set and that is
	/// still empty gets an object named after the field, with the field's component.
	/// </summary>
	public static void Wire(List<GameObject> made)
	{
		Queue<(Component component, int depth)> open = new Queue<(Component, int)>();
		foreach (GameObject go in made.ToList())
			foreach (Component c in EngineHost.ComponentsOf(go)) open.Enqueue((c, 0));
		while (open.Count > 0)
		{
			(Component owner, int depth) = open.Dequeue();
			if (depth > 6 || owner.GetType().Assembly != typeof(GameManager).Assembly) continue;
			foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				// A public text that the scene leaves unset is empty, not null, as the engine keeps it.
				if (field.FieldType == typeof(string) && field.GetValue(owner) == null) field.SetValue(owner, string.Empty);
				if (field.IsDefined(typeof(HideInInspector)) || (field.GetValue(owner) is UnityEngine.Object o && o)) continue;
				if (field.FieldType.IsArray && field.GetValue(owner) == null && ArrayLength.TryGetValue(field.Name, out int length))
				{
					Type element = field.FieldType.GetElementType();
					Array array = Array.CreateInstance(element, length);
					for (int i = 0; i < length; i++) array.SetValue(Make(owner, field.Name + i, element, false, open, depth), i);
					field.SetValue(owner, array);
				}
				else if (typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
					field.SetValue(owner, Make(owner, field.Name, field.FieldType, PrefabFields.Contains(field.Name), open, depth));
			}
		}
	}

	static UnityEngine.Object Make(Component owner, string name, Type type, bool prefab, Queue<(Component, int)> open, int depth)
	{
		// A popup's link back to the page it belongs to is set on that page's popup only.
		if (OwnerLinks.Contains(name)) return owner.transform.parent?.gameObject.GetComponent(type);
		if (Singletons.Contains(type)) return UnityEngine.Object.FindObjectOfType(type);
		if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
			return type.IsAbstract ? null : (UnityEngine.Object)Activator.CreateInstance(type);
		if (type.IsAbstract) return null;
		GameObject go = null;
		if (prefab) EngineHost.Build(() => go = Add(name, null, typeof(UIButtonMessage), typeof(UIDragPanelContents), typeof(UIImageButton)), true);
		else if (EngineHost.IsAsset(owner.gameObject)) EngineHost.Build(() => go = Add(name, owner.gameObject), true);
		else go = Add(name, owner.gameObject);
		if (Needs.TryGetValue(name, out Type[] needs))
			foreach (Type need in needs) open.Enqueue((go.AddComponent(need), depth + 1));
		if (type == typeof(GameObject)) return go;
		Component made = type == typeof(Transform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
		// A button of a component's own sends to that component's object.
		if (made is UIButtonMessage button) button.target = owner.gameObject;
		// The option popup's choices show their state by the scene's sprites: placeholder names here, as the art is missing.
		if (made is Controller_Button choice && owner is Obj_OptionPopup)
		{
			choice.ms_Default = "option_btn";
			choice.ms_Active = "option_btn_on";
		}
		open.Enqueue((made, depth + 1));
		return made;
	}
}
