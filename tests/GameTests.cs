using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using Xunit;

public class GameTests
{
	// Two more keyboards for dinosaurs 2 and 3, their keys in the order move, eat, bite, turn.
	private class Keys : UnityInputDeviceProfile
	{
		public Keys(params KeyCode[] keys)
		{
			ButtonMappings = keys.Select((key, i) => new InputControlMapping { Target = (InputControlType)i, Source = KeyCodeButton(key) }).ToArray();
		}
	}

	private static GameController game => GameObject.FindWithTag("GameController").GetComponent<GameController>();
	private static MilkBottle milk => GameObject.Find("Milk Bottle").GetComponent<MilkBottle>();
	private static List<Meteor> meteors => GameObject.FindWithTag("MeteorController").GetComponent<MeteorController>().Meteors;

	private static bool Waits(Dinosaur dinosaur) => dinosaur.transform.Find("Question Mark").GetComponent<SpriteRenderer>().enabled;

	// Level "Game" started directly makes dinosaur 1 human on the keyboard; the test makes the
	// others human too, on keys A S D W and the arrows Left Down Right Up.
	private static Dinosaur[] StartHumanMatch()
	{
		Play.Load("Game");
		InputManager.Devices.Add(new InputDevice(new Keys(KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.W)));
		InputManager.Devices.Add(new InputDevice(new Keys(KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.UpArrow)));
		for (int i = 1; i < 3; i++)
		{
			GameGlobals.players[i].playerType = PlayerType.Human;
			GameGlobals.players[i].registeredDevice = true;
			GameGlobals.players[i].deviceIndex = i;
		}
		Host.Frame();
		return game.dinosaurs;
	}

	// Presses the keys in order, then runs until the next turn waits for input.
	private static void Turn(params KeyCode[] keys)
	{
		Dinosaur[] dinosaurs = game.dinosaurs;
		foreach (KeyCode key in keys)
		{
			Play.Press(key);
		}
		Play.Until(() => dinosaurs.Any(Waits), 60f);
	}

	private static GameObject StartBotMatch()
	{
		Play.Clean();
		GameGlobals.Initialize();
		Application.LoadLevel("Game");
		Play.Frames(2);
		return game.teaTimeScene;
	}

	[Fact]
	public void TitleGoesOnAtAnyButton()
	{
		Play.Load("Title");
		Play.Frames(30);
		Assert.Equal("Title", Application.loadedLevelName);
		Play.Press(KeyCode.X);
		Play.Until(() => Application.loadedLevelName == "Character Select", 3f);
	}

	[Fact]
	public void PlayersJoinLeaveAndStart()
	{
		Play.Load("Character Select");
		GameGlobals.Player first = GameGlobals.players[0];
		Play.Press(KeyCode.Z);
		Assert.True(first.registeredDevice && first.playerType == PlayerType.Human && first.deviceIndex == 0);
		// A device holds one slot only.
		Play.Press(KeyCode.Z);
		Assert.False(GameGlobals.players[1].registeredDevice);
		Play.Press(KeyCode.X);
		Assert.True(!first.registeredDevice && first.playerType == PlayerType.Bot);
		Play.Press(KeyCode.Z);
		Play.Press(KeyCode.Return);
		Play.Until(() => Application.loadedLevelName == "Game", 3f);
	}

	[Fact]
	public void BotsPlayThreeRoundsWithTeaTimeThenTitle()
	{
		GameObject teaTime = StartBotMatch();
		int teaTimes = 0;
		bool wasTeaTime = false;
		Play.Until(() =>
		{
			teaTimes += teaTime.activeSelf && !wasTeaTime ? 1 : 0;
			wasTeaTime = teaTime.activeSelf;
			return Application.loadedLevelName == "Title";
		}, 1200f);
		Assert.Equal(3, teaTimes);
	}

	[Fact]
	public void MusicTurnsToTeaAtTeaTime()
	{
		GameObject teaTime = StartBotMatch();
		AudioSource music = GameObject.Find("Background").GetComponent<AudioSource>();
		Assert.Equal("Game Music", music.clip.name);
		Play.Until(() => teaTime.activeSelf, 400f);
		Host.Frame();
		Assert.Equal("Tea Music", music.clip.name);
	}

	[Fact]
	public void HumanHopsEatsPaysPukesBitesAndTurns()
	{
		Dinosaur[] dinosaurs = StartHumanMatch();
		Turn(KeyCode.Z, KeyCode.A, KeyCode.LeftArrow);
		Assert.Equal(new[] { 0, 1, 2 }, dinosaurs.Select(dinosaur => dinosaur.CurrentMeteor));
		// Dinosaur 1 eats; the others hop on past the taken meteors to 3 and 4.
		Turn(KeyCode.X, KeyCode.A, KeyCode.LeftArrow);
		Assert.Single(dinosaurs[0].Crystals);
		Assert.Null(meteors[0].crystal);
		// Carrying one crystal, the hop to meteor 1 costs one milk.
		Turn(KeyCode.Z, KeyCode.A, KeyCode.LeftArrow);
		Assert.Equal(1, dinosaurs[0].CurrentMeteor);
		Assert.Equal(19, milk.Milk);
		Turn(KeyCode.X, KeyCode.A, KeyCode.LeftArrow);
		Assert.Equal(2, dinosaurs[0].Crystals.Count);
		// On the emptied meteor the same key pukes the last crystal back.
		Turn(KeyCode.X, KeyCode.A, KeyCode.LeftArrow);
		Assert.Single(dinosaurs[0].Crystals);
		Assert.NotNull(meteors[1].crystal);
		// The nearest is dinosaur 3 on meteor 4: bitten, it loses this turn and the next.
		Turn(KeyCode.C, KeyCode.A, KeyCode.LeftArrow);
		Assert.Equal(4, dinosaurs[2].CurrentMeteor);
		Assert.Equal("shower", dinosaurs[2].animator.CurrentAnimation.name);
		Assert.True(Waits(dinosaurs[0]) && !Waits(dinosaurs[2]));
		Turn(KeyCode.V, KeyCode.A);
		Assert.True(dinosaurs[0].ReturningHome);
		Assert.Equal(0, dinosaurs[0].CurrentMeteor);
		Assert.Equal(18, milk.Milk);
	}

	[Fact]
	public void RoundEndWeighsThoseHomeAndStrandsTheRest()
	{
		Dinosaur[] dinosaurs = StartHumanMatch();
		GameObject eaten = meteors[0].gameObject;
		Turn(KeyCode.Z, KeyCode.A, KeyCode.LeftArrow);
		// Dinosaurs 1 and 2 eat; 3 turns and passes the taken meteors on its way home.
		Turn(KeyCode.X, KeyCode.S, KeyCode.UpArrow);
		Turn(KeyCode.V, KeyCode.W);
		milk.startingMilk = 1;
		// Dinosaur 2 gets home last: all home ends the round.
		Turn(KeyCode.A);
		Assert.Equal(2, game.Round);
		Assert.True(dinosaurs[0].Score > 0 && dinosaurs[1].Score > 0 && dinosaurs[2].Score == 0);
		Assert.Equal(4, meteors.Count);
		// The emptied meteor goes with its object, not only its Meteor component.
		Assert.True(eaten == null);
		Assert.Equal(1, milk.Milk);

		int[] scores = dinosaurs.Select(dinosaur => dinosaur.Score).ToArray();
		Turn(KeyCode.Z, KeyCode.A, KeyCode.LeftArrow);
		Turn(KeyCode.X, KeyCode.S, KeyCode.DownArrow);
		// Dinosaur 1's way home drinks the last milk: the others are stranded and score nothing.
		Turn(KeyCode.V, KeyCode.A, KeyCode.LeftArrow);
		Assert.Equal(3, game.Round);
		Assert.True(dinosaurs[0].Score > scores[0]);
		Assert.Equal(scores.Skip(1), dinosaurs.Skip(1).Select(dinosaur => dinosaur.Score));
	}

	[Fact]
	public void BotsFollowTheirRules()
	{
		StartBotMatch();
		Dinosaur bot = game.dinosaurs[0];
		DinosaurBrain brain = bot.GetComponent<DinosaurBrain>();
		Assert.Equal(DinoAction.Move, brain.GetAction());
		// On the last meteor there is nowhere to go: it eats, and with nothing to eat it turns.
		bot.CurrentMeteor = 5;
		Assert.Equal(DinoAction.Eat, brain.GetAction());
		Crystal[] crystals = meteors.Select(meteor => meteor.crystal).ToArray();
		meteors[5].crystal = null;
		Assert.Equal(DinoAction.TurnAround, brain.GetAction());
		// No crystal left ahead: it turns.
		bot.CurrentMeteor = 2;
		meteors.Skip(2).ToList().ForEach(meteor => meteor.crystal = null);
		Assert.Equal(DinoAction.TurnAround, brain.GetAction());
		// The milk left cannot take two crystals home from meteor 3: it turns, then heads home.
		bot.CurrentMeteor = 3;
		bot.Crystals.AddRange(crystals.Take(2));
		milk.startingMilk = 5;
		milk.NextRound();
		Assert.Equal(DinoAction.TurnAround, brain.GetAction());
		bot.TurnAround().MoveNext();
		Assert.Equal(DinoAction.Move, brain.GetAction());
		// Heading home on meteor 0, it always eats the crystal there.
		bot.CurrentMeteor = 0;
		Assert.Equal(DinoAction.Eat, brain.GetAction());
	}
}
