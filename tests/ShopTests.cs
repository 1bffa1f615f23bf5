/*
 * These tests drive the shop through GameTest helpers. Start seeds the saved data with a JSON
 * money value. Tap runs scripted commands: tap a control, wait some seconds, or drag between
 * screen points. The asserts read money, labels, sprite names, item scale and tint, and the
 * strings saved in PlayerPrefs. Start(false, ...) gives a carousel where the centred ball is full
 * size, and Start(true, ...) gives a strip shop that snaps after drags and switches between ball
 * and ramp strips.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	/// <summary>
	/// Only the x scale is read, from the active object of that name.
	/// </summary>
	static float Scale(string item)
	{
		return Host.FindActive(item).transform.localScale.x;
	}

	static Color Tint(string item)
	{
		return Get<UI2DSprite>(item).color;
	}

	[Fact]
	public void ShopBuysAndSelectsBallsAndRamps()
	{
		// 150 pays for ice at 50 and then ramp_dirt at 100, ending at 0.
		Start(false, "{\"iMoney\":\"150\"}");
		Tap("tap MainWindow OpenStore");
		Assert.True(Shown(WINDOWSTYPES.SHOP));
		Assert.Equal("150", Text("ShopWindow", "Money"));
		Tap("tap ShopWindow Right");
		Tap("wait 0.4");
		Assert.Equal("50", Text("ShopWindow", "Price"));
		Assert.Equal(1f, Scale("Item_ice"), 3);
		// After one step right, ice is centred at scale 1 and normal, one step away, shrinks to
		// 1/6.
		Assert.Equal(1f / 6f, Scale("Item_normal"), 3);
		Tap("tap ShopWindow Left");
		Tap("wait 0.4");
		Assert.Equal(1f, Scale("Item_normal"), 3);
		Assert.Null(Host.FindActive("BallPrice"));
		// The free starting ball hides the BallPrice object and shows FREE instead.
		Assert.Equal("FREE", Get<WobbleShopWindow>("ShopWindow").BallPriceLabel.text);
		Tap("tap ShopWindow Right");
		Tap("wait 0.4");
		Tap("tap Item_ice Pick");
		Assert.Equal(100, IngameManager.mI_Money);
		Assert.Equal("100", Text("ShopWindow", "Money"));
		Assert.Equal("ice", Ingame.player.myRenderer.sprite.name);
		Assert.Contains("\"ice\":\"true\"", PlayerPrefs.GetString("Items"));
		Assert.Contains("\"Ball\":\"ice\"", PlayerPrefs.GetString("gData"));
		Tap("tap Item_ramp_dirt Pick");
		Assert.Equal(0, IngameManager.mI_Money);
		Assert.Equal("ramp_dirt", Ingame.enemy.myRenderer.sprite.name);
		// The picked ramp is tinted white and the other owned ramp gray.
		Assert.Equal(Color.white, Tint("Item_ramp_dirt"));
		Assert.Equal(Color.gray, Tint("Item_ramp_wood"));
		Tap("tap Item_ramp_wood Pick");
		Assert.Equal("ramp_wood", Ingame.enemy.myRenderer.sprite.name);
		Assert.Equal(Color.gray, Tint("Item_ramp_dirt"));
		Assert.Contains("\"Ramp\":\"ramp_wood\"", PlayerPrefs.GetString("gData"));
		// Money is refilled to show that picking an already unlocked ramp charges nothing, so it
		// stays 100.
		IngameManager.mI_Money = 100;
		Tap("tap Item_ramp_dirt Pick");
		Assert.Equal(100, IngameManager.mI_Money);
		Assert.Equal("ramp_dirt", Ingame.enemy.myRenderer.sprite.name);
		Tap("tap ShopWindow Close");
		Assert.True(Shown(WINDOWSTYPES.MAIN));
		Assert.False(Shown(WINDOWSTYPES.SHOP));
	}

	[Fact]
	public void TooLittleMoneyOrAnOffCentreBallBuysNothing()
	{
		// 40 is below ice at 50 and ramp_dirt at 100, and normal is off centre after the step
		// right, so all three picks are ignored and gData must equal the seed string exactly.
		string saved = "{\"iMoney\":\"40\"}";
		Start(false, saved);
		Tap("tap MainWindow OpenStore");
		Tap("tap ShopWindow Right");
		Tap("wait 0.4");
		Tap("tap Item_ice Pick");
		Tap("tap Item_ramp_dirt Pick");
		Tap("tap Item_normal Pick");
		Assert.Equal(40, IngameManager.mI_Money);
		Assert.Equal("40", Text("ShopWindow", "Money"));
		Assert.False(Game.IsItemUnlocked("ice"));
		Assert.False(Game.IsItemUnlocked("ramp_dirt"));
		Assert.Equal("normal", Ingame.player.myRenderer.sprite.name);
		Assert.Equal(saved, PlayerPrefs.GetString("gData"));
	}

	[Fact]
	public void BallsFarFromTheCentreAreHiddenWithZeroScale()
	{
		Start();
		Tap("tap MainWindow OpenStore");
		// Unmoved, ice sits 400 off centre, so its scale is 1 - 400/480 = 1/6, and green, further
		// away, drops to zero.
		Assert.Equal(1f - 400f / 480f, Scale("Item_ice"), 3);
		Assert.Equal(Vector3.zero, Host.FindActive("Item_green").transform.localScale);
	}

	[Fact]
	public void StripShopSnapsSelectsUnlocksAndSwitchesStrips()
	{
		Start(true, "{\"iMoney\":\"150\"}");
		Tap("tap MainWindow OpenStore");
		ShopWin shop = Get<ShopWin>("ShopWindow");
		// The strip does not rest at -300 during the drag, but after the wait it snaps to -300,
		// which centres Strip_ice.
		Tap("drag 700 900 300 900");
		Assert.NotEqual(-300f, shop.SphereInputScroll.transform.localPosition.x);
		Tap("wait 0.4");
		Assert.Equal(-300f, shop.SphereInputScroll.transform.localPosition.x, 3);
		Assert.Equal("Strip_ice", shop.Sphere_Helper.mC_ActiveItem.name);
		Tap("tap ShopWindow SelectItem Strip_ice");
		Assert.Equal("ice", Text("ShopWindow", "ItemName"));
		// Here ice costs 100, so unlocking it leaves 150 - 100 = 50.
		Assert.Equal("100", Text("ShopWindow", "Price"));
		Assert.Equal("Unlock", Text("ShopWindow", "Button"));
		Tap("tap ShopWindow UnlockItem");
		Assert.Equal(50, IngameManager.mI_Money);
		Assert.Equal("50", Text("ShopWindow", "Money"));
		Assert.Equal("Pick", Text("ShopWindow", "Button"));
		Assert.Contains("\"ice\":\"true\"", PlayerPrefs.GetString("Items"));
		Assert.Contains("\"iMoney\":\"50\"", PlayerPrefs.GetString("gData"));
		Tap("tap ShopWindow SelectItem Strip_green");
		// With 50 left, unlocking green changes neither money, the button nor its lock.
		Tap("tap ShopWindow UnlockItem");
		Assert.Equal(50, IngameManager.mI_Money);
		Assert.Equal("Unlock", Text("ShopWindow", "Button"));
		Assert.False(Game.IsItemUnlocked("green"));
		Tap("tap ShopWindow SetActiveScroll RAMP");
		Assert.True(shop.RampInputScroll.enabled);
		Assert.False(shop.SphereInputScroll.enabled);
		Assert.Equal("ramp_wood", Text("ShopWindow", "ItemName"));
		Assert.Equal("Pick", Text("ShopWindow", "Button"));
		// A vertical drag of 300 moves Strips by 300 at once, and it keeps that place after the
		// wait.
		Tap("drag 540 900 540 1200");
		Assert.Equal(300f, Host.FindActive("Strips").transform.localPosition.y, 3);
		Tap("wait 0.4");
		Assert.Equal(300f, Host.FindActive("Strips").transform.localPosition.y, 3);
		Tap("tap ShopWindow Back");
		Assert.True(Shown(WINDOWSTYPES.MAIN));
		// Reopening the shop brings back the sphere helper and scroll, even though the ramp strip
		// was last active.
		Tap("tap MainWindow OpenStore");
		Assert.Same(shop.Sphere_Helper, shop.mC_ActiveHelper);
		Assert.True(shop.SphereInputScroll.enabled);
		Assert.False(shop.RampInputScroll.enabled);
	}
}
