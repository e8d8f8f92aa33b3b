/*
 * Builds each level of the game in code: Register gives Host six named builders, and loading a
 * level runs its builder, then activates the behaviours of the new objects that are active in the
 * hierarchy. The builders make objects through Make, add the game's components and fill their
 * fields with child objects, blank sprites from Animate and named clips from Clip. Activation
 * comes after the builder returns, so every field set here is in place before its component is
 * activated.
 */
using System;
using System.Linq;
using TMPro;
using Type;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the levels: each builder lays out in code what its scene would hold, with
/// blank placeholder sprites and clips.
/// </summary>
public static class Levels
{
	/// <summary>
	/// These names are what Application.LoadLevel takes. Host.Queue logs an error for a name that
	/// was never registered, so this must run before the first load, as Main does. Registering a
	/// name a second time replaces its builder.
	/// </summary>
	public static void Register()
	{
		Host.Register("Title", Title);
		Host.Register("Character Select", CharacterSelect);
		Host.Register("Background", Background);
		Host.Register("Game", Game);
		Host.Register("Puke Test", PukeTestLevel);
		Host.Register("Actions", Actions);
	}

	private static void Title()
	{
		GameObject title = Make("Title");
		title.AddComponent<AudioSource>().clip = Clip("Title Jingle", 1f);
		title.AddComponent<TitleSceneController>().logo = Make("Logo", title.transform).transform;
	}

	private static void CharacterSelect()
	{
		GameObject select = Make("Character Select");
		select.AddComponent<AudioSource>();
		CharacterSelectController controller = select.AddComponent<CharacterSelectController>();
		controller.pressStartToBegin = Make("Press Start", select.transform);
		// Dinos 1 to 3 stand at x 3, 6 and 9, and each loops its 8-frame sleep from activation.
		// The array holds their animators.
		controller.dinosaurs = Enumerable.Range(1, 3).Select(i => Animate(Make("Dino " + i, select.transform, i * 3f), "sleep", ("sleep", 8), ("chooseMe", 12))).ToArray();
		controller.bubbles = Enumerable.Range(1, 3).Select(i => Make("Bubble " + i, select.transform).transform).ToArray();
		controller.onRegisterClip = Clip("Player Joins", 0.5f);
		controller.onUnregisterClip = Clip("Player Leaves", 0.5f);
		controller.onStartGameClip = Clip("Game Starts", 1f);
	}

	private static void Background()
	{
		GameObject background = Make("Background");
		background.AddComponent<AudioSource>();
		background.AddComponent<BackgroundSceneController>();
		MusicController music = background.AddComponent<MusicController>();
		music.gameClip = Clip("Game Music", 90f);
		music.teaClip = Clip("Tea Music", 30f);
	}

	private static void Game()
	{
		Transform scene = Make("Game Scene").transform;
		// This camera is a root at x 4, outside Game Scene, and its tag is what Camera.main looks
		// up. With the default orthographic size of 5 on a 1280 by 720 screen, a unit is 72
		// pixels, so world point (-2, 3) lands at screen (208, 576).
		GameObject mainCamera = Make("Main Camera", null, 4f);
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();

		GameObject meteors = Make("Meteors", scene);
		meteors.tag = "MeteorController";
		// There are two meteors of each size. Select's index names them Meteor 0 to Meteor 5 and
		// spaces them 2 apart from x 0 to 10, so Meteor 3 is a Small one at x 6.
		CrystalSize[] sizes = { CrystalSize.Small, CrystalSize.Medium, CrystalSize.Big, CrystalSize.Small, CrystalSize.Medium, CrystalSize.Big };
		meteors.AddComponent<MeteorController>().meteorObjects = sizes.Select((size, i) => MakeMeteor(meteors.transform, i, size)).ToArray();

		GameObject bottleObject = Make("Milk Bottle", scene, -2f, 3f);
		MilkBottle bottle = bottleObject.AddComponent<MilkBottle>();
		Transform body = Make("Bottle", bottleObject.transform).transform;
		bottle.closedState = Make("Closed", body);
		bottle.bubblingState = Make("Bubbling", body);
		bottle.bubble = Animate(Make("Bubble", bottleObject.transform), "idle", ("idle", 1), ("drink", 10)).gameObject;
		bottle.label = Make("Milk", bottleObject.transform);
		// The stub TextMeshPro logs each text it gets after the object's name, so the label's
		// updates print as "Milk: " followed by the text.
		bottle.label.AddComponent<TextMeshPro>();
		bottle.curveControlPoint = Make("Curve Control Point", bottleObject.transform, 2f, 2f).transform;

		GameObject potObject = Make("Tea Pot", scene, 12f, 3f);
		TeaPot pot = potObject.AddComponent<TeaPot>();
		pot.coolState = Make("Cool", potObject.transform);
		pot.warmState = Make("Warm", potObject.transform);
		pot.hotState = Make("Hot", potObject.transform);

		GameObject controllerObject = Make("Game Controller", scene);
		controllerObject.tag = "GameController";
		GameController controller = controllerObject.AddComponent<GameController>();
		controller.dinosaurs = Enumerable.Range(1, 3).Select(i => MakeDinosaur(scene, i)).ToArray();
		controller.teaPot = pot;
		// Tea Time Scene is a root of its own, not under Game Scene. It must be set before the
		// scales, which read its transform.
		controller.teaTimeScene = Make("Tea Time Scene");
		controller.scales = Enumerable.Range(1, 3).Select(i => MakeScale(controller.teaTimeScene.transform, i)).ToArray();
	}

	private static GameObject MakeMeteor(Transform parent, int index, CrystalSize size)
	{
		GameObject meteor = Make("Meteor " + index, parent, index * 2f);
		Transform body = Make("Body", meteor.transform).transform;
		Make("Sprite", body).AddComponent<SpriteRenderer>().sprite = new Sprite { name = size + " Crystal" };
		Animate(Make("Black Hole", body), "closed", ("closed", 1), ("blackHole", 20));
		Meteor component = meteor.AddComponent<Meteor>();
		component.landing = Make("Landing", meteor.transform, 0f, 1f).transform;
		component.crystal = Make("Crystal", meteor.transform).AddComponent<Crystal>();
		component.crystal.size = size;
		component.crumbs = new Sprite { name = "Crumbs" };
		return meteor;
	}

	// Each dinosaur starts at its own home.
	private static Dinosaur MakeDinosaur(Transform scene, int number)
	{
		// Homes stand at x -4, one below the other: numbers 1, 2 and 3 give y 0, -1.5 and -3.
		Transform home = Make("Home " + number, scene, -4f, 1.5f - 1.5f * number).transform;
		GameObject dinosaurObject = Make("Dino " + number, home);
		// At the default 30 frames a second, attack lasts 1.5 seconds, drink 1.2, move 0.8 and
		// each 12-frame animation 0.4.
		Animate(dinosaurObject, "idle", ("idle", 1), ("drink", 36), ("move", 24), ("eat", 12), ("puke", 12), ("attack", 45), ("attacked", 12), ("shower", 12));
		Dinosaur dinosaur = dinosaurObject.AddComponent<Dinosaur>();
		dinosaurObject.AddComponent<DinosaurBrain>();
		dinosaur.home = home;
		// The host's status line reports a dinosaur as waiting while this renderer is enabled.
		Make("Question Mark", dinosaurObject.transform, 0f, 1.5f).AddComponent<SpriteRenderer>();
		Animate(Make("Projectile", dinosaurObject.transform, 0.5f, 0.5f), "puke", ("puke", 12));
		Make("Puke Splatter", dinosaurObject.transform).AddComponent<SpriteRenderer>();
		dinosaur.bubbleTarget = Make("Bubble Target", dinosaurObject.transform, 0f, 1f).transform;
		return dinosaur;
	}

	private static Scale MakeScale(Transform teaTimeScene, int number)
	{
		GameObject scale = Make("Scale " + number, teaTimeScene, number * 4f);
		Make("Dial", scale.transform);
		GameObject cookie = Make("Cookie", scale.transform, 0f, 1f);
		cookie.AddComponent<SpriteRenderer>();
		Make("Cookie " + number, cookie.transform).AddComponent<TextMeshPro>();
		return scale.AddComponent<Scale>();
	}

	private static void PukeTestLevel()
	{
		GameObject attacker = Make("Attacker");
		Animate(attacker, "idle", ("idle", 1), ("attack", 45));
		PukeTest pukeTest = attacker.AddComponent<PukeTest>();
		pukeTest.puke = Animate(Make("Puke", attacker.transform, 0.5f, 0.5f), "puke", ("puke", 12));
		// Host activates behaviours only on objects active in the hierarchy, so the load leaves
		// the hidden puke's animator unactivated.
		pukeTest.puke.gameObject.SetActive(false);
		pukeTest.target = Make("Target", null, 6f).transform;
		Make("Puke Splatter", pukeTest.target).SetActive(false);
	}

	// Two pieces on one board, each with its canvas: a panel of seven slots and the action panel.
	private static void Actions()
	{
		// There is one sprite per ActionType in declaration order, None first, so a sprite's index
		// equals the action's value.
		Sprite[] sprites = Enum.GetValues<ActionType>().Select(action => new Sprite { name = action.ToString() }).ToArray();
		GameObject board = Make("Board");
		board.AddComponent<ActionPlayback>();
		GameObject transition = Make("Canvas Transition");
		transition.AddComponent<ActionCanvasTransition>();
		for (int i = 1; i <= 2; i++)
		{
			GameObject canvas = Make("Canvas " + i);
			CanvasGroup group = canvas.AddComponent<CanvasGroup>();
			// Both canvases start hidden and not interactable. The host's slot and action commands
			// reach only an interactable canvas, so neither takes them until one is made
			// interactable.
			group.alpha = 0f;
			group.interactable = false;
			// The panel is made directly so that it carries a RectTransform. Its parent is set
			// first, so the -200 is measured from the canvas.
			Transform panel = new GameObject("Panel", typeof(RectTransform)).transform;
			panel.parent = canvas.transform;
			panel.localPosition = new Vector3(-200f, 0f);
			ActionCanvas actionCanvas = canvas.AddComponent<ActionCanvas>();
			actionCanvas.actionSprites = sprites;
			// Slot n stands at x 40n in the panel, so slot 3 is at 120.
			actionCanvas.actionSlots = Enumerable.Range(0, ActionPlayback.totalNumberOfActions).Select(slot => Make("Slot " + slot, panel, slot * 40f)).ToArray();
			Array.ForEach(actionCanvas.actionSlots, slot => slot.AddComponent<Image>());
			// The action panel sits below the slots at x 0, level with slot 0. The host's status
			// reads the open slot as the one whose x matches this panel's.
			actionCanvas.actionPanel = Make("Action Panel", panel, 0f, -50f);

			GameObject piece = Make("Piece " + i, board.transform, 0f, 2f * i);
			piece.AddComponent<Collider2D>();
			ActionQueue queue = piece.AddComponent<ActionQueue>();
			queue.actionPlaybackObject = board;
			queue.actionCanvas = canvas;
			queue.actionCanvasTransitionObject = transition;
			queue.movementDistance = new Vector2(1f, 1f);
		}
	}

	/// <summary>
	/// A null parent makes a root, and a non-additive load destroys roots. The parent is set before
	/// the position, so x and y are local to it, and z is always 0.
	/// </summary>
	private static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = new Vector3(x, y);
		return gameObject;
	}

	private static AudioClip Clip(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	// A sprite animator with blank frames, 30 a second.
	private static SpriteAnimator Animate(GameObject gameObject, string playOnAwake, params (string name, int frames)[] animations)
	{
		// The renderer comes first, since SpriteAnimator.Awake fetches it and Play writes the
		// first frame to it.
		gameObject.AddComponent<SpriteRenderer>();
		SpriteAnimator animator = gameObject.AddComponent<SpriteAnimator>();
		// This must name one of the animations given, since Play finds the animation by name and
		// reads its frames.
		animator.playOnAwake = playOnAwake;
		animator.animations = animations.Select(animation => new SpriteAnimator.Animation
		{
			name = animation.name,
			frames = Enumerable.Range(0, animation.frames).Select(frame => new Sprite()).ToArray()
		}).ToArray();
		return animator;
	}
}
