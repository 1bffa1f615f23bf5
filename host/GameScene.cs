// The host's part of the engine: builds in code the objects that the game's scene would hold, wired
// as the inspector would wire them, under an inactive root that is then activated so that each Awake
// runs with its fields set. There are no scene files; the art is blank placeholder sprites.
using System.Collections.Generic;
using UnityEngine;

public static class GameScene
{
	public static GameObject Root;

	// Pixels of the UI to world units, so that 1440 pixels of the shop span 3.595505 units.
	const float UI_SCALE = 3.595505f / 1440f;

	/// <summary>
	/// Each key is both the sprite's name and the item's key. Its index sets the item's place and
	/// price: the plain shop puts it at i*400 pixels and prices it at i*50, so normal is free and
	/// premium costs 450.
	/// </summary>
	static readonly string[] BALLS = { "normal", "ice", "green", "party", "candy", "water", "jungle", "red", "orange", "premium" };
	/// <summary>
	/// In the plain shop a ramp costs i*100, from 0 for ramp_wood to 300 for ramp_stone. In the
	/// strip shop a ramp costs 50*(i+1).
	/// </summary>
	static readonly string[] RAMPS = { "ramp_wood", "ramp_dirt", "ramp_ice", "ramp_stone" };
	/// <summary>
	/// Buttons per level list. They run from x -400 to 400 pixels in steps of 200, and their points
	/// run from 10 to 50.
	/// </summary>
	const int LEVELS = 5;

	/// <summary>
	/// Builds the scene and activates it, which starts the game. With strips, ShopWin and its
	/// strips take the shop's place.
	/// </summary>
	public static void Build(bool strips)
	{
		Root = new GameObject("Scene");
		// This must come before any AddComponent below. A component added to an active object gets
		// its Awake at once, before the fields that follow it are set.
		Root.SetActive(false);
		Transform root = Root.transform;

		GameManager manager = Child(root, "GameManager").AddComponent<GameManager>();
		manager.GAV3 = manager.gameObject.AddComponent<GoogleAnalyticsV3>();
		manager._gameCenter = Child(root, "GameCenter").AddComponent<GameCenter>();
		manager.IOS_TouchLeaderboardID = "EASY";
		manager.IOS_SensorLeaderboardID = "NORMAL";

		GameObject cameraGO = Child(root, "Main Camera");
		cameraGO.tag = "MainCamera";
		// With an orthographic size of 5 and y at 4, the view spans world y from -1 to 9. The
		// death field, ramp, animals and light all fall within it.
		cameraGO.transform.position = new Vector3(0f, 4f, -10f);
		Camera camera = cameraGO.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5f;

		GameObject background = Child(root, "Background", 0f, 4f);
		manager.BgSprite = Renderer(background, Blank("background", 720, 1280));
		Animation fade = background.AddComponent<Animation>();
		// The clip holds no curves; only its name and its 2-second length are set.
		fade.clip = new AnimationClip();
		fade.clip.name = "DayNight";
		fade.clip.length = 2f;
		background.AddComponent<FadeBackgrounds>();

		BuildEntities(root);
		Child(root, "SoundManager").AddComponent<SoundManager>();
		BuildRound(root);
		BuildWindows(root, strips);

		// This is a trigger 40 wide and 1 tall centred at y -0.5, so it covers y -1 to 0 along the
		// bottom edge of the view, well below the ramp.
		GameObject deathField = Child(root, "DeathField", 0f, -0.5f);
		Box(deathField, 40f, 1f, true);
		DeathField death = deathField.AddComponent<DeathField>();
		death.splashEffect = Child(deathField.transform, "Splash").AddComponent<ParticleSystem>();

		GameObject reporter = Child(root, "Reporter");
		reporter.AddComponent<Reporter>();
		reporter.AddComponent<ReporterGUI>();

		Root.SetActive(true);
	}

	static void BuildEntities(Transform root)
	{
		// This holder has no parent and is inactive. Its templates never run on their own and
		// never show in Host.Screen, which lists fruit found through FindObjectsOfType.
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		EntityManager entities = Child(root, "EntityManager").AddComponent<EntityManager>();
		entities.m_PoolsPrefabs.Add(Fruit(prefabs.transform, "Fruit_Banana", 5));
		entities.m_PoolsPrefabs.Add(Fruit(prefabs.transform, "Fruit_Watermelon", 10));
	}

	/// <summary>
	/// Builds a fruit template that stays inactive under the holder. The EntityObject asks for two
	/// copies to be made ahead of time.
	/// </summary>
	static EntityObject Fruit(Transform prefabs, string name, int money)
	{
		GameObject prefab = Child(prefabs, name);
		Renderer(prefab, Blank(name, 60, 60));
		// The trigger lets Ball.OnTriggerEnter catch the fruit and read mI_MoneyAmount from it.
		Box(prefab, 0.6f, 0.6f, true);
		Fruits fruit = prefab.AddComponent<Fruits>();
		fruit.mS_EntityKey = name;
		fruit.mI_MoneyAmount = money;
		fruit.MovementSpeed = 1.5f;
		fruit.RotationSpeed = 5f;
		fruit.mGO_Blur = Child(prefab.transform, "Blur");

		EntityObject entity = new EntityObject();
		entity.Prefab = prefab;
		entity.name = name;
		entity.PreloadedItems = 2;
		return entity;
	}

	static void BuildRound(Transform root)
	{
		IngameManager ingame = Child(root, "IngameManager").AddComponent<IngameManager>();
		ingame.spawnPoints = new Vector3[2];

		GameObject rampGO = Child(root, "Ramp", 0f, 2.955f);
		// Ball.FixedUpdate counts a raycast hit as ground only on this layer. Without it the ball
		// keeps dropping 0.1 each physics step.
		rampGO.layer = LayerMask.NameToLayer("Ramp");
		Ramp ramp = rampGO.AddComponent<Ramp>();
		ramp.myRenderer = Renderer(rampGO, Blank("ramp_wood", 500, 20));
		// The box is solid so the ball's raycast can hit it. Its top is at 2.955 + 0.1 = 3.055,
		// and the ball rides 0.5 above the hit point, at 3.555, where the player is placed below.
		Box(rampGO, 5f, 0.2f, false);
		ramp.MinRot = 1f;
		ramp.MaxRot = 3f;
		ramp.mF_Friction = 0.1f;
		// Host.Screen reads the ramp's angle through this field.
		ingame.enemy = ramp;

		GameObject playerGO = Child(root, "Player", 0f, 3.555f);
		playerGO.layer = LayerMask.NameToLayer("Over");
		Ball ball = playerGO.AddComponent<Ball>();
		ball.myRenderer = Renderer(playerGO, Blank("normal", 100, 100));
		Box(playerGO, 1f, 1f, false);
		// In tilt mode, an acceleration.x of 0.5 gives mF_Input = 0.5 * 35 = 17.5 while the ball
		// is on the ramp. A drag of 200 pixels adds 200 * 0.1 = 20.
		ball.mF_GyroAmplifier = 35f;
		ball.mF_TouchAmplifier = 0.1f;
		ingame.player = ball;

		GameObject shadowGO = Child(root, "Shadow");
		WobbleShadow shadow = shadowGO.AddComponent<WobbleShadow>();
		shadow.mM_ShadowMaterial = new Material();
		// These sit 0.1 below the ramp's left end, centre and right end, since the ramp is 5 wide.
		// As children of the ramp they turn with it.
		shadow.mA_Transform = new Transform[] {
			Child(rampGO.transform, "ShadowLeft", -2.5f, -0.1f).transform,
			Child(rampGO.transform, "ShadowCentre", 0f, -0.1f).transform,
			Child(rampGO.transform, "ShadowRight", 2.5f, -0.1f).transform };
		shadow.mT_LightOrigin = Child(root, "Light", -3f, 9f).transform;
		shadow.mF_ShadowProyectionLenght = 2f;
		ingame.shadow = shadowGO;
		ingame.SetGameAgentsState(false);

		WobbleInput input = Child(root, "WobbleInput").AddComponent<WobbleInput>();
		input.mC_Player = ball;
		input.UseDrag = true;
		input.TouchAgentsOffsets = new Vector2(0.25f, 0.75f);
		ingame._input = input;

		ingame.TouchAgents = Child(root, "TouchAgents");
		ingame.TouchAgents.AddComponent<InputAgents>();

		ingame.coin_01 = Popup(root, "CoinPopup1");
		ingame.coin_02 = Popup(root, "CoinPopup2");
		ingame.FruitParticles = Child(root, "FruitParticles").AddComponent<ParticleSystem>();

		// The four animals sit at y 6, 6.7, 7.4 and 8.1 with speeds 1.5, 1.75, 2.0 and 2.25. Each
		// stays hidden until Animal.Initialize shows it.
		ingame.mA_Animals = new Animal[4];
		for(int i = 0; i < 4; i++)
		{
			GameObject animal = Child(root, "Animal" + (i + 1), 0f, 6f + i * 0.7f);
			Renderer(animal, Blank("animal", 80, 60));
			ingame.mA_Animals[i] = animal.AddComponent<Animal>();
			ingame.mA_Animals[i].mF_Speed = 1.5f + i * 0.25f;
			animal.SetActive(false);
		}
	}

	/// <summary>
	/// The label sits on the popup's own object. The popup starts hidden until CoinPopup.Initialize
	/// shows it.
	/// </summary>
	static CoinPopup Popup(Transform root, string name)
	{
		GameObject go = Child(root, name);
		CoinPopup popup = go.AddComponent<CoinPopup>();
		popup.mL_Amount = go.AddComponent<UILabel>();
		go.SetActive(false);
		return popup;
	}

	/// <summary>
	/// Windows go under the scaled UI root, so their children's positions are in pixels. The
	/// WindowManager sits outside that root.
	/// </summary>
	static void BuildWindows(Transform root, bool strips)
	{
		GameObject uiRoot = Child(root, "UI Root");
		uiRoot.transform.localScale = Vector3.one * UI_SCALE;
		Transform ui = uiRoot.transform;

		WindowManager windows = Child(root, "WindowManager").AddComponent<WindowManager>();
		windows.Sprite_AudioOn = Blank("sound_on_button", 96, 96);
		windows.Sprite_AudioOff = Blank("sound_off_button", 96, 96);
		List<WindowBase> list = new List<WindowBase>();

		MainWindow main = Window<MainWindow>(ui, "MainWindow", WINDOWSTYPES.MAIN, list);
		Label(main.transform, "Title", "Balance the ball");
		main.SettingsButton = Child(main.transform, "SettingsButton").AddComponent<UI2DSprite>();
		main.SettingsButtonButton = main.SettingsButton.gameObject.AddComponent<UIButton>();

		Panel(ui, "PregameWindow", WINDOWSTYPES.PREGAME, "Easy: drag / Normal: tilt", list);
		Panel(ui, "TouchPanel", WINDOWSTYPES.TOUCH, "Drag to balance", list);
		Panel(ui, "AccelerationPanel", WINDOWSTYPES.ACCELERATION, "Tilt to balance", list);
		LevelList(ui, "LevelTouchList", "TouchLevel", WINDOWSTYPES.LEVELTOUCH, list);
		LevelList(ui, "LevelAccelerationList", "TiltLevel", WINDOWSTYPES.LEVELACCELERATION, list);

		GameWindow game = Window<GameWindow>(ui, "GameWindow", WINDOWSTYPES.GAME, list);
		game.labelScore = Label(game.transform, "Score", "0");
		game.labelMoney = Label(game.transform, "Money", "0");

		LoseWindow lose = Window<LoseWindow>(ui, "LoseWindow", WINDOWSTYPES.LOSE, list);
		lose.Score = Label(lose.transform, "Score", "0");
		lose.HighScore = Label(lose.transform, "HighScore", "0");
		lose.Money = Label(lose.transform, "Money", "0");
		lose.LevelCompleted = Child(lose.transform, "LevelCompleted");
		Label(lose.LevelCompleted.transform, "Text", "Level completed");
		lose.LevelCompleted.SetActive(false);
		lose.SettingsButton = Child(lose.transform, "SettingsButton").AddComponent<UI2DSprite>();
		lose.SettingsButtonButton = lose.SettingsButton.gameObject.AddComponent<UIButton>();

		// Unlike the windows before it, this one is hidden as built.
		WindowBase completed = Window<WindowBase>(ui, "LevelCompletedWindow", WINDOWSTYPES.LEVELCOMPLETED, list);
		Label(completed.transform, "Text", "LEVEL COMPLETED");
		completed.gameObject.SetActive(false);

		if(strips)
		{
			StripShop(ui, list);
		}
		else
		{
			Shop(ui, list);
		}
		// The array follows the order of the list, which is the order Host.Screen prints. Only one
		// of the two shops is ever added, so GetWindow finds a single SHOP.
		windows.mA_Windows = list.ToArray();
	}

	static void Panel(Transform ui, string name, WINDOWSTYPES type, string hint, List<WindowBase> list)
	{
		PregameWindow window = Window<PregameWindow>(ui, name, type, list);
		// This is an empty array, not null.
		window.Levels = new GameObject[0];
		Label(window.transform, "Hint", hint);
	}

	static void LevelList(Transform ui, string name, string levelName, WINDOWSTYPES type, List<WindowBase> list)
	{
		PregameWindow window = Window<PregameWindow>(ui, name, type, list);
		window.Levels = new GameObject[LEVELS];
		for(int i = 0; i < LEVELS; i++)
		{
			// Buttons sit at x -400, -200, 0, 200 and 400 pixels. LevelID runs from 1 to 5 and
			// Points from 10 to 50.
			GameObject button = Child(window.transform, levelName + (i + 1), -400f + i * 200f, 0f);
			button.AddComponent<UI2DSprite>();
			Level level = button.AddComponent<Level>();
			level.LevelID = i + 1;
			level.Points = 10 * (i + 1);
			level.Value = "1.0";
			// The label is child 0 and Open is child 1. Host.Screen reads GetChild(1) to print
			// "open" or "locked", so this order must hold.
			Label(button.transform, "Number", (i + 1).ToString());
			Child(button.transform, "Open");
			window.Levels[i] = button;
		}
	}

	static void Shop(Transform ui, List<WindowBase> list)
	{
		WobbleShopWindow shop = Window<WobbleShopWindow>(ui, "ShopWindow", WINDOWSTYPES.SHOP, list);
		shop.CurrentMoneyLabel = Label(shop.transform, "Money", "0");
		shop.ballPriceGO = Child(shop.transform, "BallPrice", 0f, -200f);
		shop.BallPriceLabel = Label(shop.ballPriceGO.transform, "Price", "FREE");

		GameObject balls = Child(shop.transform, "Balls");
		shop.BallsPosition = balls.AddComponent<TweenPosition>();
		shop.BallsPosition.duration = 0.3f;
		shop.BallsPosition.onFinished = shop.EndTweenBalls;
		shop.ballsArray = new WobbleItem[BALLS.Length];
		for(int i = 0; i < BALLS.Length; i++)
		{
			// Ball i sits at i*400, and its ScrollPosition is -i*400. Tweening Balls to -1200
			// brings item 3, at 1200, to x 0.
			WobbleItem item = Item(balls.transform, BALLS[i], i * 400f, 0f, i * 50);
			item.scale = true;
			item.ScrollPosition = -i * 400f;
			shop.ballsArray[i] = item;
			shop.allItems.Add(item);
		}

		GameObject ramps = Child(shop.transform, "Ramps", 0f, -500f);
		shop.rampsArray = new WobbleItem[RAMPS.Length];
		for(int i = 0; i < RAMPS.Length; i++)
		{
			WobbleItem item = Item(ramps.transform, RAMPS[i], -300f + i * 200f, 0f, i * 100);
			item.myPriceGO = Child(item.transform, "Price");
			// This is read after Item has set mI_Price, so ramp_stone shows 300.
			item.mL_Price = Label(item.myPriceGO.transform, "Label", item.mI_Price.ToString());
			shop.rampsArray[i] = item;
			shop.allItems.Add(item);
		}
	}

	static WobbleItem Item(Transform parent, string key, float x, float y, int price)
	{
		GameObject go = Child(parent, "Item_" + key, x, y);
		WobbleItem item = go.AddComponent<WobbleItem>();
		item.mySprite = go.AddComponent<UI2DSprite>();
		item.mySprite.sprite2D = Blank(key, 100, 100);
		item.mS_Key = key;
		item.mI_Price = price;
		return item;
	}

	/// <summary>
	/// Swaps the plain shop for a ShopWin with two horizontal strips stacked in one vertically
	/// scrolled Strips object. The sphere strip sits at y 0 and the ramp strip at y -300.
	/// </summary>
	static void StripShop(Transform ui, List<WindowBase> list)
	{
		ShopWin shop = Window<ShopWin>(ui, "ShopWindow", WINDOWSTYPES.SHOP, list);
		shop.mL_UserMoney = Label(shop.transform, "Money", "0");
		shop.mLabel_ItemName = Label(shop.transform, "ItemName", "");
		shop.mLabel_PriceLabel = Label(shop.transform, "Price", "");
		shop.mL_ButtonState = Label(shop.transform, "Button", "");

		GameObject strips = Child(shop.transform, "Strips");
		UpwardScroll upward = strips.AddComponent<UpwardScroll>();
		upward.UpwardTransform = strips.transform;
		upward.UpwardTween = strips.AddComponent<TweenPosition>();
		upward.UpwardTween.duration = 0.3f;
		upward.myWin = shop;

		shop.Sphere_PickerGO = Child(strips.transform, "SphereStrip");
		shop.Ramp_PickerGO = Child(strips.transform, "RampStrip", 0f, -300f);
		shop.SphereInputScroll = Strip(shop, shop.Sphere_PickerGO, SELECTOR_TYPE.BALL, BALLS, out shop.Sphere_Helper);
		shop.RampInputScroll = Strip(shop, shop.Ramp_PickerGO, SELECTOR_TYPE.RAMP, RAMPS, out shop.Ramp_Helper);
		// Only the sphere strip takes scroll input at first.
		shop.RampInputScroll.enabled = false;

		shop.mC_SphereHelperScroll = Child(strips.transform, "SphereCentre").AddComponent<ShopHelper>();
		shop.mC_RampHelperScroll = Child(strips.transform, "RampCentre").AddComponent<ShopHelper>();
		// Raising Strips by 300 brings the ramp strip, at -300, to y 0. The sphere helper keeps
		// the default of 0.
		shop.mC_RampHelperScroll.CenteredPosition = 300f;
	}

	/// <summary>
	/// The scroll, its tween and the helper all sit on the strip object. The helper's mT_Strip is
	/// that same transform.
	/// </summary>
	static ShopScroll Strip(ShopWin shop, GameObject strip, SELECTOR_TYPE type, string[] keys, out ShopHelper helper)
	{
		ShopScroll scroll = strip.AddComponent<ShopScroll>();
		scroll.myWind = shop;
		scroll.myType = type;
		scroll.mC_Tween = strip.AddComponent<TweenPosition>();
		scroll.mC_Tween.duration = 0.3f;

		helper = strip.AddComponent<ShopHelper>();
		helper.mT_Strip = strip.transform;
		helper.mA_Items = new ShopItem[keys.Length];
		for(int i = 0; i < keys.Length; i++)
		{
			GameObject go = Child(strip.transform, "Strip_" + keys[i], i * 300f, 0f);
			ShopItem item = go.AddComponent<ShopItem>();
			item.mI_ItemIndex = i;
			item.myType = type;
			item.mS_Key = keys[i];
			// ShopHelper.UpdateActiveItem picks the item whose CenteredPostion is nearest the
			// strip's x. At -650, item 2 (-600) is 50 away and item 3 (-900) is 250 away, so item
			// 2 becomes active.
			item.CenteredPostion = -i * 300f;
			// Unlock prices run from 50 to 500 for balls and from 50 to 200 for ramps.
			item.mI_UnlockPrice = 50 * (i + 1);
			item.mySprite = go.AddComponent<UI2DSprite>();
			item.mySprite.sprite2D = Blank(keys[i], 100, 100);
			helper.mA_Items[i] = item;
		}
		return scroll;
	}

	/// <summary>
	/// Adds the window to the list that later fills WindowManager.mA_Windows.
	/// </summary>
	static T Window<T>(Transform ui, string name, WINDOWSTYPES type, List<WindowBase> list) where T : WindowBase
	{
		T window = Child(ui, name).AddComponent<T>();
		window.myWindowType = type;
		list.Add(window);
		return window;
	}

	static UILabel Label(Transform parent, string name, string text)
	{
		UILabel label = Child(parent, name).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static GameObject Child(Transform parent, string name, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		// With false, the parent's scale is not undone, so under the UI root x and y act as
		// pixels. Z is always 0.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static SpriteRenderer Renderer(GameObject go, Sprite sprite)
	{
		SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
		renderer.sprite = sprite;
		return renderer;
	}

	static void Box(GameObject go, float width, float height, bool trigger)
	{
		Collider box = go.AddComponent<Collider>();
		// Every box is 1 deep, whatever its width and height.
		box.size = new Vector3(width, height, 1f);
		box.isTrigger = trigger;
	}

	/// <summary>
	/// A blank placeholder sprite of the given size in pixels.
	/// </summary>
	public static Sprite Blank(string name, int width, int height)
	{
		// The pivot is the centre. The sprite's name is what Host.Screen prints for it.
		Sprite sprite = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}
}
