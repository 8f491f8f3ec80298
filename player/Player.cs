// The start: does the host's part, as Unity's player would. It gives the engine the levels (0: boot,
// 1: the game), loads level 0, then reads one command a line and feeds the touches frame by frame.
using System;
using System.Globalization;
using UnityEngine;

public class Player
{
	GameLevel game;

	public static void Main()
	{
		Player player = new Player();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			player.Run(line);
		}
	}

	public Player()
	{
		// With the invariant culture, numbers parse and print with a dot on every machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// These layer numbers are the ones GameLevel puts ponies (8) and chests and items (9) on.
		LayerMask.names[8] = "Pony";
		LayerMask.names[9] = "Chest";
		Application.deviceFrameRate = 0;
		// LoadLevel only records the index, and the load happens at the end of the next frame. The
		// first frame builds level 0, and the next two run Start and Update on what was built.
		Application.levels = new Action[] { Boot, () => game = new GameLevel() };
		Application.LoadLevel(0);
		Application.RunFrame();
		Application.RunFrame();
		Application.RunFrame();
		Console.WriteLine("level " + Application.loadedLevel + " at " + Application.targetFrameRate + " frames a second");
	}

	static void Boot()
	{
		new GameObject("Init").AddComponent<Init>();
		new GameObject("LoadScene").AddComponent<LoadScene>();
	}

	public void Run(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Words that are not numbers become 0, so n lines up with words by index.
		float[] n = Array.ConvertAll(words, word => { float value; float.TryParse(word, out value); return value; });
		try
		{
			// An empty line, a missing argument and an unknown command all raise
			// IndexOutOfRangeException. Each ends in the usage line.
			switch (words[0])
			{
			case "tap":
				Touch(TouchPhase.Began, n[1], n[2]);
				Touch(TouchPhase.Ended, n[1], n[2]);
				Console.WriteLine("tapped " + n[1] + " " + n[2]);
				break;
			case "drag":
				Touch(TouchPhase.Began, n[1], n[2]);
				// The touch moves in ten equal steps, one frame each. For example, dragging 0 0 to
				// 100 50 is at (30, 15) after step 3.
				for (int i = 1; i <= 10; i++)
				{
					Touch(TouchPhase.Moved, n[1] + (n[3] - n[1]) * i / 10, n[2] + (n[4] - n[2]) * i / 10);
				}
				Touch(TouchPhase.Ended, n[3], n[4]);
				Console.WriteLine("dragged " + n[1] + " " + n[2] + " to " + n[3] + " " + n[4]);
				break;
			case "click":
				GameObject target = GameObject.Find(words[1]);
				Collider button = target ? target.GetComponent<Collider>() : null;
				if (button == null || !button.enabled)
				{
					Console.WriteLine(words[1] + " is not clickable");
					break;
				}
				// OnClick is sent directly, without a raycast, and one frame then lets the click
				// take effect.
				button.gameObject.SendMessage("OnClick");
				Application.RunFrame();
				Console.WriteLine("clicked " + words[1]);
				break;
			case "wait":
				float end = Time.time + n[1];
				// Frames run until the clock reaches the end time. The 1e-4 tolerance absorbs
				// float drift, so at 60 fps "wait 1" runs 60 frames.
				while (Time.time < end - 1e-4f)
				{
					Application.RunFrame();
				}
				Console.WriteLine("waited " + n[1] + " s");
				break;
			case "fps":
				Application.deviceFrameRate = (int)n[1];
				Console.WriteLine("the device manages " + n[1] + " frames a second");
				break;
			case "show":
				game.Show();
				break;
			case "gizmos":
				foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
				{
					go.SendMessage("OnDrawGizmos");
				}
				break;
			default:
				throw new IndexOutOfRangeException();
			}
		}
		catch (IndexOutOfRangeException)
		{
			Console.WriteLine("commands: tap X Y, drag X1 Y1 X2 Y2, click NAME, wait SECONDS, fps N, show, gizmos");
		}
	}

	static void Touch(TouchPhase phase, float x, float y)
	{
		// Each touch lasts exactly one frame and is then cleared, so a later frame sees no touch.
		Input.touches = new Touch[] { new Touch { phase = phase, position = new Vector2(x, y) } };
		Application.RunFrame();
		Input.touches = new Touch[0];
	}
}
