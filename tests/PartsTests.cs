/*
 * Tests single components, most of them without the built scene. Line stretches corner, middle and
 * end sprites between two points; Resize fits a background and moves the camera. The rest cover
 * Rotate, TXTLoader's reading and saving, JSONDefinitionManager's audio and dialogue loading, a
 * touch agent's push and the log viewer's drawing. Part and MainCamera make the fewest objects
 * these need. Blank sprites turn pixels into units at 100 to 1, as the Line and Resize numbers
 * show: a 50 px sprite is 0.5 units, and 720 by 1280 px is 7.2 by 12.8.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
	static GameObject Part(Transform parent, string name, int width)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.AddComponent<SpriteRenderer>().sprite = GameScene.Blank(name, width, 10);
		return go;
	}

	static Camera MainCamera()
	{
		GameObject go = new GameObject("Camera");
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	[Fact]
	public void LineLaysThreeSpritesFromAToB()
	{
		Line line = new GameObject("Line").AddComponent<Line>();
		line.CornerChild = Part(line.transform, "Corner", 10);
		line.MiddleChild = Part(line.transform, "Middle", 50);
		line.FinalChild = Part(line.transform, "Final", 10);
		// The line runs from (1,1) to (1,3) at width 2. The 0.5-unit middle sprite is scaled by 4
		// to span the length of 2 and by 2 across for the width, centred at (1,2) and turned 90°.
		// The 0.1-unit end pieces sit half their width beyond each end, at y 0.95 and 3.05, and
		// the final one is turned the other way, to 270°.
		line.Set(new Vector2(1f, 1f), new Vector2(1f, 3f), 2f);
		// The colour set before Draw reaches the end pieces too.
		line.SetColor(Color.blue);
		line.Draw();
		Assert.Equal(new Vector3(4f, 2f, 1f), line.MiddleChild.transform.localScale);
		Assert.Equal(new Vector3(1f, 2f, 0f), line.MiddleChild.transform.position);
		Assert.Equal(new Vector3(1f, 0.95f, 0f), line.CornerChild.transform.position);
		Assert.Equal(new Vector3(1f, 3.05f, 0f), line.FinalChild.transform.position);
		Assert.Equal(90f, line.MiddleChild.transform.eulerAngles.z, 3);
		Assert.Equal(270f, line.FinalChild.transform.eulerAngles.z, 3);
		Assert.Equal(2f, line.FinalChild.transform.localScale.y);
		Assert.Equal(Color.blue, line.FinalChild.GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void ResizeFitsTheBackgroundAndZoomsAWideCamera()
	{
		Camera camera = MainCamera();
		GameObject background = new GameObject("Background");
		background.AddComponent<SpriteRenderer>().sprite = GameScene.Blank("bg", 720, 1280);
		Resize resize = background.AddComponent<Resize>();
		// On the default 9:16 screen, as the 0.5625 shows, the camera keeps size 5 and sits at x
		// -5 × 0.5625, y 5, so its view runs from x -5.625 to 0 and from y 0 to 10. On a 1920 by
		// 1080 screen the size shrinks to 4.25, and x follows the wider aspect.
		resize.ResizeBackground(Resize.Aspects.StrechtMaximum_16_9);
		Assert.Equal(new Vector3(10f / 12.8f, 10f / 12.8f, 0f), background.transform.localScale);
		Assert.Equal(5f, camera.orthographicSize);
		Assert.Equal(new Vector3(-5f * 0.5625f, 5f, -10f), camera.transform.position);
		Screen.SetResolution(1920, 1080, true);
		resize.ResizeBackground(Resize.Aspects.StrechtMaximum_16_9);
		Assert.Equal(4.25f, camera.orthographicSize, 4);
		Assert.Equal(new Vector3(-4.25f * 1920f / 1080f, 4.25f, -10f), camera.transform.position);
	}

	[Fact]
	public void RotateSpinsAHundredDegreesASecond()
	{
		GameObject spinner = new GameObject("Spinner");
		spinner.transform.eulerAngles = new Vector3(0f, 10f, 0f);
		spinner.AddComponent<Rotate>();
		// The angle goes from 10° to 60° in half a second, which is 100° a second about the y
		// axis.
		EngineLoop.RunSeconds(0.5f);
		Assert.Equal(60f, spinner.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void TextLoadsFindsAndSaves()
	{
		string text = TXTLoader.LoadTxt("Audio/AudioDefinitions");
		Assert.Contains("\"mTheme\"", text);
		Assert.Equal(text, TXTLoader.LoadAudioTXT("AudioDefinitions"));
		// A missing resource gives an empty string, and Exists reports false.
		Assert.Equal("", TXTLoader.LoadTxt("Audio/Nothing"));
		Assert.True(TXTLoader.Exists("Audio/AudioDefinitions"));
		Assert.False(TXTLoader.Exists("Audio/Nothing"));
		// saveTxt writes under Assets/Resources of the current directory, so the test moves into
		// its temporary folder and restores the old directory in finally. LoadTXT returns full
		// paths; with or without the name, the one saved file is listed.
		string current = Directory.GetCurrentDirectory();
		Directory.CreateDirectory(Path.Combine(Folder, "Assets", "Resources"));
		try
		{
			Directory.SetCurrentDirectory(Folder);
			TXTLoader.saveTxt("level", "abc");
			string file = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources", "level.txt");
			Assert.Equal("abc", File.ReadAllText(file).Trim());
			Assert.Equal(new[] { file }, TXTLoader.LoadTXT("Resources"));
			Assert.Equal(new[] { file }, TXTLoader.LoadTXT("Resources", "level"));
		}
		finally
		{
			Directory.SetCurrentDirectory(current);
		}
	}

	[Fact]
	public void AudioDefinitionsAndDialoguesLoadFromJson()
	{
		Dictionary<string, AudioClip> music, sound;
		Dictionary<string, string> keys;
		Dictionary<string, object> dialogues;
		// The music map is keyed by definition name (mTheme gives the clip named theme). Sound
		// water_splash gives the clip of that name, and keys holds three entries.
		JSONDefinitionManager.LoadAudioClipsJSON("AudioDefinitions", out music, out sound, out keys);
		Assert.Equal("theme", music["mTheme"].name);
		Assert.Equal("water_splash", sound["water_splash"].name);
		Assert.Equal(3, keys.Count);
		JSONDefinitionManager.LoadGameDialogues("AudioDefinitions", out dialogues);
		// Read as dialogues, the same file gives its two top-level keys.
		Assert.Equal(new[] { "music", "sound" }, dialogues.Keys);
	}

	[Fact]
	public void AMissingFileGivesEmptyAudioAndNoDialogues()
	{
		Dictionary<string, AudioClip> music, sound;
		Dictionary<string, string> keys;
		Dictionary<string, object> dialogues;
		// A missing file leaves the three audio maps empty but not null, while dialogues comes
		// back null.
		JSONDefinitionManager.LoadAudioClipsJSON("Nothing", out music, out sound, out keys);
		Assert.Empty(music);
		Assert.Empty(sound);
		Assert.Empty(keys);
		JSONDefinitionManager.LoadGameDialogues("Nothing", out dialogues);
		Assert.Null(dialogues);
	}

	[Fact]
	public void DraggingATouchAgentPushesTheBall()
	{
		Start();
		InputAgents agent = Get<InputAgents>("TouchAgents");
		agent.Speed = 2f;
		// Both drags pass a zero vector, yet the ball's input ends at 0.4 with Speed 2, so the
		// push here does not come from the drag's length.
		agent.OnDragged(Vector3.zero);
		agent.OnDragged(Vector3.zero);
		Assert.Equal(0.4f, Ingame.player.mF_Input, 4);
	}

	[Fact]
	public void TheLogViewerDrawsEveryFrame()
	{
		Start();
		Reporter reporter = Get<Reporter>("Reporter");
		// Each frame adds one to drawnFrames.
		int drawn = reporter.drawnFrames;
		EngineLoop.RunFrames(3);
		Assert.Equal(drawn + 3, reporter.drawnFrames);
	}
}
