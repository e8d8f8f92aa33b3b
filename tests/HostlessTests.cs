/*
 * Checks single game parts without loading a level. Most tests reset the shared engine state with
 * Play.Clean, build the objects they need by hand and step frames through Host.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HostlessTests
{
	[Fact]
	public void TeaPotWarmsHeatsAndEndsTheRound()
	{
		Play.Clean();
		TeaPot pot = new GameObject("Tea Pot").AddComponent<TeaPot>();
		pot.coolState = new GameObject("Cool");
		pot.warmState = new GameObject("Warm");
		pot.hotState = new GameObject("Hot");
		pot.roundTime = 3;
		pot.StartCoroutine(pot.BeginRound());
		Assert.True(pot.coolState.activeSelf && !pot.warmState.activeSelf && !pot.hotState.activeSelf);
		// Time moves 1/60 s a frame, so 70 frames is about 1.17 s of game time. Each later 60
		// frames adds 1 s, ending near 3.17 s, past the 3 s roundTime.
		Play.Frames(70);
		Assert.True(!pot.coolState.activeSelf && pot.warmState.activeSelf && !pot.hotState.activeSelf);
		Play.Frames(60);
		Assert.True(!pot.warmState.activeSelf && pot.hotState.activeSelf && !pot.TimeUp);
		Play.Frames(60);
		Assert.True(pot.TimeUp);
	}

	[Fact]
	public void KeyboardPressesLastOneUpdate()
	{
		Play.Clean();
		GameGlobals.Initialize();
		InputDevice keyboard = InputManager.Devices[0];
		Host.Press(KeyCode.Z);
		Host.Frame();
		Assert.True(keyboard.Action1.WasPressed);
		Assert.False(keyboard.Action2.WasPressed);
		// This frame has no new press, so WasPressed clears: a press counts for one update only.
		Host.Frame();
		Assert.False(keyboard.Action1.WasPressed);
		Host.Press(KeyCode.Return);
		Host.Frame();
		Assert.True(keyboard.MenuWasPressed);
	}

	[Fact]
	public void LabelShowsNumbersAndText()
	{
		Play.Clean();
		GameObject label = new GameObject("Label");
		Text text = label.AddComponent<Text>();
		LabelController controller = label.AddComponent<LabelController>();
		controller.OnUpdateValue(12);
		Assert.Equal("12", text.text);
		controller.OnUpdateValue("tea");
		Assert.Equal("tea", text.text);
	}

	[Fact]
	public void LayerMasksByNumberAndBuiltInName()
	{
		// Layer 8 gives 1 << 8 = 256. UI is Unity's built-in layer 5, so 1 << 5 = 32.
		Assert.Equal(256, (int)HitArea.GetLayerMask(8));
		Assert.Equal(32, (int)HitArea.GetLayerMask("UI"));
	}
}
