/*
 * Lays out screen-fitting objects at 1136 × 640 and checks their sizes and positions after one
 * frame. It then drives the settings page and the debug helpers through scene loads and the Said
 * log. Last, it checks which save data survives boot with the delete flag set, and what ResetData
 * relocks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Screen layout, the settings page and the debug helpers.</summary>
public class ScreenTests : GameTest {

	[Fact]
	public void SpritesFitTheScreenAndObjectsSitAtItsEdgesAndShares() {
		// Each expected size is the resolution times 1.2 (1136 × 1.2 = 1363.2 and 640 × 1.2 =
		// 768), with sprite scales at one hundredth of that (13.632 and 7.68).
		Screen.SetResolution(1136, 640, true);
		FPAutoAdjust fit = Make<FPAutoAdjust>("Fit");
		fit.gameObject.AddComponent<tk2dSprite>();
		fit.fitWidth = fit.fitHeight = fit.anchorMidScreen = true;
		fit.transform.position = new Vector3(3f, 3f, 0f);
		FPAutoAdjust tiled = Make<FPAutoAdjust>("Tiled");
		tiled.gameObject.AddComponent<tk2dTiledSprite>();
		tiled.fitWidth = tiled.fitHeight = true;
		FPAutoAdjust offset = Make<FPAutoAdjust>("Offset");
		offset.shouldOffsetX = offset.shouldOffsetY = true;
		offset.offsetXPercent = 0.25f;
		// Offsets are shares of the scaled size added to the start position: 1 + 0.25 × 1363.2 =
		// 341.8 and 1 - 0.5 × 768 = -383.
		offset.offsetYPercent = -0.5f;
		offset.transform.position = new Vector3(1f, 1f, 0f);
		FPBounds bounds = Make<FPBounds>("Bounds");
		bounds.transformBoundsBtm = Make<Transform>("Bottom");
		bounds.transformBoundsTop = Make<Transform>("Top");
		bounds.transformBoundsLeft = Make<Transform>("Left");
		bounds.transformBoundsRight = Make<Transform>("Right");
		bounds.spriteBound = Make<tk2dSprite>("Bound");
		// Each edge is expected 0.25 beyond half the scaled screen (7.68 / 2 + 0.25 = 4.09 and
		// 13.632 / 2 + 0.25 = 7.066), and each edge bar is twice the screen's scaled length.
		bounds.spriteBound.scale = new Vector3(0.5f, 0.5f, 1f);
		FPMoveByScreenSize move = Make<FPMoveByScreenSize>("Move");
		move.ignoreX = false;
		// x becomes 0.5 × 1363.2 = 681.6, while y keeps its 7.
		move.posRelativeToScreen = new Vector3(0.5f, 0.25f, 0f);
		move.transform.position = new Vector3(0f, 7f, 0f);
		Engine.Frame();

		Assert.Equal(new Vector3(13.632f, 7.68f, 0f), fit.GetComponent<tk2dSprite>().scale);
		Assert.Equal(new Vector3(), fit.transform.position);
		Assert.Equal(1363.2f, tiled.GetComponent<tk2dTiledSprite>().dimensions.x, 2);
		Assert.Equal(768f, tiled.GetComponent<tk2dTiledSprite>().dimensions.y);
		Assert.Equal(new Vector3(1f, 1f, 1f), tiled.GetComponent<tk2dTiledSprite>().scale);
		Assert.Equal(new Vector3(341.8f, -383f, 0f), offset.transform.position);
		Assert.Equal(new Vector3(0f, -4.09f, 0f), bounds.transformBoundsBtm.position);
		Assert.Equal(new Vector3(0f, 4.09f, 0f), bounds.transformBoundsTop.position);
		Assert.Equal(new Vector3(27.264f, 1f, 1f), bounds.transformBoundsTop.localScale);
		Assert.Equal(new Vector3(-7.066f, 0f, 0f), bounds.transformBoundsLeft.position);
		Assert.Equal(new Vector3(1f, 15.36f, 1f), bounds.transformBoundsRight.localScale);
		Assert.Equal(new Vector3(681.6f, 7f, 0f), move.transform.position);
	}

	[Fact]
	public void SettingsShowTheBannerTheDebugButtonsNavigateAndTheFpsTextStartsEmpty() {
		Boot();
		FPProgressManager.IsFirstStart();
		FPProgressManager.SetTutorialDone();
		Load("MainPageSetting", name => {
			if (name == "MainPageSetting") Make<FPPageSetting>("Setting");
			MenuScenes(name);
		});
		Engine.Frame();
		// So far exactly one banner line is logged, placed at Top.
		Assert.Equal(new[] { "Ads: banner shown at Top" }, Said.Split('\n').Where(line => line.StartsWith("Ads: banner shown")));
		// The log length marks where the settings part ends, so the next check sees only newer
		// lines.
		int settings = Said.Length;
		Find<FPPageSetting>("Setting").BackBtnPressed();
		Engine.Run(2.5f);
		Assert.Equal("Main", Application.loadedLevelName);
		// Going back is expected to hide the banner and then show it at the bottom, in that order.
		Assert.Contains("Ads: banner hidden\nAds: banner shown at Bottom", Said.Substring(settings));

		Load("Level01", name => {
			Make<FPDebugBack>("Back");
			GUIText fps = Make<GUIText>("Fps");
			fps.text = "60";
			fps.gameObject.AddComponent<HUDFPS>();
			Make<FPDebugProgress>("DebugProgress");
			Make<tk2dCamera>("Camera").gameObject.AddComponent<tk2dCameraViewportClipGizmo>();
		});
		Engine.Frame();
		// The fps text is cleared at start, and the debug progress object is gone after one frame.
		Assert.Equal(string.Empty, GameObject.Find("Fps").GetComponent<GUIText>().text);
		Assert.Null(GameObject.Find("DebugProgress"));
		GameObject.Find("Camera").SendMessage("OnDrawGizmos");
		Assert.Contains("Gizmo: wire cube (10.2, 7.7, 1.0) at (0.0, 0.0, 0.0) in RGBA(1.000, 0.000, 0.000, 1.000)", Said);
		// A tap 80 pixels below y = 768 near the left edge is expected to load DebugLevelSelect.
		Tap(20f, 768f - 80f);
		Engine.Frame();
		Assert.Equal("DebugLevelSelect", Application.loadedLevelName);
	}

	[Fact]
	public void SaveDataIsWipedOnlyInTheEditorAndResetReLocksLevelsButNotPacks() {
		Boot();
		FPProgressManager.SetLevelCompletedWithScore("Level01", 12);
		FPSceneManager.GetGroupDataForId(1).SetUnlockAnimateCompleted();

		Restart();
		// The delete flag is set before boot, yet the high score and the session count are
		// expected to survive here.
		Host.BootScene(Host.LevelData).GetComponent<FPSceneManager>().deleteSaveData = true;
		Host.RunUntilReady();
		Assert.Equal(12, FPSceneManager.GetLevelDataByName("Level01").highScore);
		Assert.Equal(2, FPProgressManager.singleton.sessionCount);

		// ResetData is expected to zero the scores and relock Level02, while pack 1 stays
		// Unlocked.
		FPSceneManager.ResetData();
		Restart();
		Boot();
		Assert.Equal(0, FPSceneManager.GetLevelDataByName("Level01").highScore);
		Assert.Equal(FPLevelData.FPStageStatus.Unlocked_NotPlayed, FPSceneManager.GetLevelDataByName("Level01").status);
		Assert.Equal(FPLevelData.FPStageStatus.Locked, FPSceneManager.GetLevelDataByName("Level02").status);
		Assert.Equal(FPGroupData.FPGroupStatus.Unlocked, FPSceneManager.GetGroupDataForId(1).status);
	}
}
