/*
 * Runs two prototype levels frame by frame. One checks that a puke appears, lands to show the
 * target's splatter, then clears, and that this repeats. The other clicks pieces through
 * SendMessage and fills their action slots through the canvases. It then plays both queues and
 * checks the slot-by-slot order from the pieces' positions.
 */
using System.Linq;
using Type;
using UnityEngine;
using Xunit;

public class PrototypeTests
{
	[Fact]
	public void PukeLandsSplattersAndLoops()
	{
		Play.Load("Puke Test");
		GameObject splatter = GameObject.Find("Target").transform.Find("Puke Splatter").gameObject;
		// Two passes show the cycle starts again after the splatter hides.
		for (int loop = 0; loop < 2; loop++)
		{
			Play.Until(() => GameObject.Find("Puke") != null, 3f);
			Assert.False(splatter.activeSelf);
			Play.Until(() => splatter.activeSelf, 3f);
			Assert.True(GameObject.Find("Puke") == null);
			Play.Until(() => !splatter.activeSelf, 3f);
		}
	}

	[Fact]
	public void CanvasesTakeActionsAndQueuesPlaySlotBySlot()
	{
		Play.Load("Actions");
		ActionQueue[] pieces = { GameObject.Find("Piece 1").GetComponent<ActionQueue>(), GameObject.Find("Piece 2").GetComponent<ActionQueue>() };
		ActionCanvas[] canvases = pieces.Select(piece => piece.actionCanvas.GetComponent<ActionCanvas>()).ToArray();
		CanvasGroup[] groups = pieces.Select(piece => piece.actionCanvas.GetComponent<CanvasGroup>()).ToArray();

		// SendMessage stands in for a mouse click. The 30 frames, half a second, leave time for
		// the group's alpha to reach 1.
		pieces[0].gameObject.SendMessage("OnMouseDown");
		Play.Frames(30);
		Assert.True(groups[0].alpha == 1f && groups[0].interactable);
		canvases[0].OnToggleActionPanel(0);
		canvases[0].OnQueueAction((int)ActionType.MoveRight);
		Assert.Equal("MoveRight", canvases[0].actionSlots[0].GetComponent<UnityEngine.UI.Image>().sprite.name);
		Assert.False(canvases[0].actionPanel.activeSelf);
		// Clicking the open slot again closes the panel.
		canvases[0].OnToggleActionPanel(1);
		canvases[0].OnToggleActionPanel(1);
		Assert.False(canvases[0].actionPanel.activeSelf);
		canvases[0].OnToggleActionPanel(1);
		canvases[0].OnQueueAction((int)ActionType.MoveUp);

		// Switching pieces fades the first canvas out and shows the second.
		pieces[1].gameObject.SendMessage("OnMouseDown");
		Play.Frames(30);
		Assert.True(groups[0].alpha == 0f && !groups[0].interactable && groups[1].alpha == 1f && groups[1].interactable);
		canvases[1].OnToggleActionPanel(0);
		canvases[1].OnQueueAction((int)ActionType.MoveDown);
		canvases[1].OnToggleActionPanel(1);
		canvases[1].OnQueueAction((int)ActionType.MoveLeft);

		// Slot 0 of both pieces plays before slot 1 of either.
		pieces[0].actionPlaybackObject.GetComponent<ActionPlayback>().OnPlayActions();
		// Piece 2 leaving y = 4 means its slot-0 MoveDown has begun. By then piece 1 must have
		// finished its slot-0 MoveRight at (1, 2) and not yet started MoveUp.
		Play.Until(() => pieces[1].transform.localPosition.y != 4f, 2f);
		// The positions are compared as strings, which Vector3.ToString rounds to one decimal, so
		// small float error still matches.
		Assert.Equal(new Vector3(1f, 2f).ToString(), pieces[0].transform.localPosition.ToString());
		// 240 frames, four seconds, leave time for both slot-1 moves to finish.
		Play.Frames(240);
		Assert.Equal(new Vector3(1f, 3f).ToString(), pieces[0].transform.localPosition.ToString());
		Assert.Equal(new Vector3(-1f, 3f).ToString(), pieces[1].transform.localPosition.ToString());
	}
}
