/*
 * Drives the main menu. OnEnter and Settings keep the sound button's sprites in line with
 * GameManager's audio flag. The other handlers switch to the pregame window, the shop, the
 * leaderboards or an external store page.
 */
using UnityEngine;

public class MainWindow : WindowBase {

	public UIButton SettingsButtonButton;
	public UI2DSprite SettingsButton;

	public override void Initialize ()
	{
		base.Initialize ();
	}
	
	public override void OnEnter ()
	{
		base.OnEnter ();

		// Uses the same sprite names as LoseWindow, so both screens show the sound state the same
		// way.
		if (Singleton<GameManager>.GetInstance().Audio)
		{
			SettingsButton.sprite2D = Singleton<WindowManager>.GetInstance().Sprite_AudioOn;
			SettingsButtonButton.normalSprite = "sound_on_button";
			SettingsButtonButton.hoverSprite = "sound_on_button";
			SettingsButtonButton.pressedSprite = "sound_on_button";
		}
		else
		{
			SettingsButton.sprite2D = Singleton<WindowManager>.GetInstance().Sprite_AudioOff;
			SettingsButtonButton.normalSprite = "sound_off_button";
			SettingsButtonButton.hoverSprite = "sound_off_button";
			SettingsButtonButton.pressedSprite = "sound_off_button";
		}
	}
	
	public override void OnExit ()
	{
		base.OnExit ();
	}

	public void RateApp()
	{
		// Opens the listing through the platform's URL handler.
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.wobble.wobblewobble");
	}

	public void Play()
	{
		Singleton<WindowManager>.GetInstance().HideWindow (myWindowType);
		Singleton<WindowManager>.GetInstance().ShowWindow( WINDOWSTYPES.PREGAME );
	}
	
	public void Score()
	{
		Singleton<GameManager>.GetInstance().ShowLeaderboards();
	}

	public void OpenStore()
	{
		// Cleared so that LoseWindow's OnEnter does not take its next showing for a return from
		// the store.
		Singleton<WindowManager>.GetInstance().OpenFromGame = false;
		Singleton<WindowManager>.GetInstance().HideWindow( myWindowType );
		Singleton<WindowManager>.GetInstance().ShowWindow( WINDOWSTYPES.SHOP );
		Singleton<GameManager>.GetInstance().LogScreen( "Cart Menu" );
	}

	public void Settings()
	{
		// Toggles first, then reads the new state to pick the sprites.
		Singleton<GameManager>.GetInstance().TurnAudio();

		if (Singleton<GameManager>.GetInstance().Audio)
		{
			SettingsButton.sprite2D = Singleton<WindowManager>.GetInstance().Sprite_AudioOn;
			SettingsButtonButton.normalSprite = "sound_on_button";
			SettingsButtonButton.hoverSprite = "sound_on_button";
			SettingsButtonButton.pressedSprite = "sound_on_button";
		}
		else
		{
			SettingsButton.sprite2D = Singleton<WindowManager>.GetInstance().Sprite_AudioOff;
			SettingsButtonButton.normalSprite = "sound_off_button";
			SettingsButtonButton.hoverSprite = "sound_off_button";
			SettingsButtonButton.pressedSprite = "sound_off_button";
		}
	}
}
