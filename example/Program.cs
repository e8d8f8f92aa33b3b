using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// Starts the game as its host: loads the level named by the first argument ("Title" by default)
/// and runs frames at 60 a second until the input ends. Each typed line is a key press (z, x, c,
/// v, or an empty line for Return) or, in the Actions level, a click.
/// </summary>
public static class Program
{
	private static string lastPositions, standingPositions;

	public static void Main(string[] args)
	{
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		Thread reader = new Thread(() =>
		{
			for (string line; (line = Console.ReadLine()) != null;)
			{
				lines.Enqueue(line);
			}
		}) { IsBackground = true };
		reader.Start();

		Levels.Register();
		Application.LoadLevel(args.Length > 0 ? args[0] : "Title");
		Stopwatch clock = Stopwatch.StartNew();
		string shown = null;
		for (long frame = 1; reader.IsAlive || !lines.IsEmpty; frame++)
		{
			bool clicked = lines.TryDequeue(out string line) && Enter(line);
			Host.Frame();
			string status = Status();
			if (status != null && (status != shown || clicked))
			{
				Console.WriteLine(status);
			}
			shown = status;
			Thread.Sleep((int)Math.Max(0, frame * 1000 / 60 - clock.ElapsedMilliseconds));
		}
	}

	// A key is held for one frame; the click commands call what a click calls in Unity.
	private static bool Enter(string line)
	{
		string[] words = line.Trim().ToLowerInvariant().Split(' ');
		KeyCode? key = words[0] switch
		{
			"" => KeyCode.Return, "z" => KeyCode.Z, "x" => KeyCode.X, "c" => KeyCode.C, "v" => KeyCode.V, _ => null
		};
		if (key != null)
		{
			Host.Press(key.Value);
			return false;
		}
		int.TryParse(words[^1], out int number);
		ActionCanvas canvas = ShownCanvas();
		if (words[0] == "piece")
		{
			GameObject.Find("Piece " + number)?.SendMessage("OnMouseDown");
		}
		else if (words[0] == "slot" && canvas != null && number >= 0 && number < canvas.actionSlots.Length)
		{
			canvas.OnToggleActionPanel(number);
		}
		else if (words[0] == "action" && canvas != null && canvas.actionPanel.activeInHierarchy && number >= 0 && number < canvas.actionSprites.Length)
		{
			canvas.OnQueueAction(number);
		}
		else if (words[0] == "play")
		{
			GameObject.Find("Board")?.GetComponent<ActionPlayback>().OnPlayActions();
		}
		return Application.loadedLevelName == "Actions";
	}

	private static string Status()
	{
		switch (Application.loadedLevelName)
		{
			case "Game":
				return GameStatus();
			case "Puke Test":
				return "Puke " + (GameObject.Find("Puke") != null ? "flying" : "hidden") + " | splatter " + (GameObject.Find("Puke Splatter") != null ? "shown" : "hidden");
			case "Actions":
				return ActionsStatus();
		}
		return null;
	}

	// Round, milk, and each dinosaur: where, what it carries, its score, whether it waits for input.
	private static string GameStatus()
	{
		GameController game = GameObject.FindWithTag("GameController")?.GetComponent<GameController>();
		if (game == null || game.dinosaurs[0].OnInput == null)
		{
			return null;
		}
		return "Round " + game.Round + " | milk " + GameObject.Find("Milk Bottle").GetComponent<MilkBottle>().Milk + string.Concat(game.dinosaurs.Select(dinosaur =>
			" | " + dinosaur.name + ": " + (dinosaur.CurrentMeteor < 0 ? "home" : "meteor " + dinosaur.CurrentMeteor) +
			", carries " + (dinosaur.Crystals.Count == 0 ? "nothing" : string.Join(" ", dinosaur.Crystals.Select(crystal => crystal.size))) +
			", score " + dinosaur.Score + (dinosaur.transform.Find("Question Mark").GetComponent<SpriteRenderer>().enabled ? ", waits" : "")));
	}

	// The canvas the transition showed, and which can take clicks.
	private static ActionCanvas ShownCanvas()
	{
		return new[] { "Canvas 1", "Canvas 2" }.Select(name => GameObject.Find(name)?.GetComponent<ActionCanvas>())
			.FirstOrDefault(canvas => canvas != null && canvas.GetComponent<CanvasGroup>().interactable);
	}

	// The shown canvas, its open slot, each slot's action, and where the pieces last stood still.
	private static string ActionsStatus()
	{
		ActionQueue[] pieces = { GameObject.Find("Piece 1").GetComponent<ActionQueue>(), GameObject.Find("Piece 2").GetComponent<ActionQueue>() };
		string positions = string.Join(" ", pieces.Select(piece => piece.transform.localPosition.x + "," + piece.transform.localPosition.y));
		if (positions == lastPositions)
		{
			standingPositions = string.Join(" ", pieces.Select(piece => piece.transform.localPosition));
		}
		lastPositions = positions;
		ActionCanvas canvas = ShownCanvas();
		int openSlot = canvas == null || !canvas.actionPanel.activeSelf ? -1 : Array.FindIndex(canvas.actionSlots, slot => slot.transform.position.x == canvas.actionPanel.transform.position.x);
		return (canvas == null ? "no canvas shown" : canvas.name + " shown") + (openSlot < 0 ? "" : ", slot " + openSlot + " open") +
			string.Concat(pieces.Select(piece => " | " + piece.name + ": " + string.Join(" ", piece.actionQueue))) + " | at " + standingPositions;
	}
}
