/*
 * Drives the game through a Player that takes text commands (waits, taps, drags, clicks, frame
 * rates, gizmos and "show" snapshots) and checks the text it writes to the console. xUnit builds a
 * new instance for each test, so the constructor wipes the prefs, seeds Random and resets the
 * chest index before the first Run. Run creates the Player lazily and keeps it until a test sets
 * it to null. The helpers find snapshot lines by their opening words and parse either the "at (x,
 * y, z)" position or the "tap X Y" screen point from them. Tests run one at a time because they
 * share static state and one prefs file path.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the player with its own prefs file, as the game's state is static.
public class GameTests
{
	/// <summary>
	/// Kept across Run calls, so game state carries over within one test. Setting it to null makes
	/// the next Run build a fresh Player over the prefs already saved, which acts as a restart.
	/// </summary>
	Player player;

	public GameTests()
	{
		// Every test uses the same temp path, so the DeleteAll call after it is what keeps one
		// test's saved values out of the next.
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "pony-meadow-tests.txt"));
		PlayerPrefs.DeleteAll();
		// A fixed seed makes the game's random choices repeat from run to run, which the exact
		// counts in the tests depend on.
		UnityEngine.Random.seed = 3;
		StateMachine.currentChestIndex = 0;
	}

	string Run(params string[] commands)
	{
		// A new writer for each call means the returned text holds only the output of these
		// commands, not earlier ones.
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		player = player ?? new Player();
		foreach (string command in commands)
		{
			player.Run(command);
		}
		// Any exception text the Player prints fails the test at once, even when the test's own
		// assertions would pass.
		Assert.DoesNotContain("Exception", output.ToString());
		return output.ToString();
	}

	static string Line(string output, string start)
	{
		// Multiline mode lets ^ and $ match at each line, so this returns the first whole line
		// beginning with start, or an empty string when none does.
		return Regex.Match(output, "^" + Regex.Escape(start) + ".*$", RegexOptions.Multiline).Value;
	}

	static Vector3 Position(string output, string start)
	{
		// When the line has no " at (...)" part, the groups are empty and float.Parse throws
		// FormatException.
		Match match = Regex.Match(Line(output, start), @" at \((\S+), (\S+), (\S+)\)");
		return new Vector3(float.Parse(match.Groups[1].Value), float.Parse(match.Groups[2].Value), float.Parse(match.Groups[3].Value));
	}

	string TapOn(string start)
	{
		// The snapshot gives the target's screen point after " tap ". Only the output of the tap
		// itself is returned, not the snapshot.
		Match match = Regex.Match(Line(Run("show"), start), @" tap (\S+) (\S+)");
		return Run("tap " + match.Groups[1] + " " + match.Groups[2]);
	}

	/// <summary>
	/// Shared setup: a one-second wait, a tap on Pony0, then 1.5 seconds for the dressup to settle.
	/// </summary>
	string Dressup()
	{
		Run("wait 1");
		return TapOn("pony Pony0") + Run("wait 1.5");
	}

	[Fact]
	public void StartSetsThirtyFramesASecondAndLoadsTheGameLevel()
	{
		string output = Run("show");
		Assert.Contains("level 1 at 30 frames a second", output);
		Assert.Contains("state FOLLOW_PONY focus Pony0", output);
	}

	[Fact]
	public void PoniesPauseThenTrotAlongTheirWaypointsWithTheCameraFollowing()
	{
		string output = Run("wait 1", "show");
		Assert.EndsWith("IdleWorld wears", Line(output, "pony Pony0"));
		Assert.InRange(Position(output, "pony Pony0").magnitude, 0, 0.5f);
		int cornerVisits = 0;
		bool inCorner = false;
		// 32 steps of 0.5 s cover 16 seconds. A corner visit counts only on entry to the x>1.5,
		// z>1.5 quarter, so a pony staying there across several steps counts once.
		for (int i = 0; i < 32; i++)
		{
			output = Run("wait 0.5", "show");
			Vector3 pony = Position(output, "pony Pony0");
			// The camera must stay within one unit of the offset (0, 8, -14) from the pony at
			// every step.
			Assert.InRange((Position(output, "camera") - pony - new Vector3(0, 8, -14)).magnitude, 0, 1);
			cornerVisits += pony.x > 1.5f && pony.z > 1.5f && !inCorner ? 1 : 0;
			inCorner = pony.x > 1.5f && pony.z > 1.5f;
		}
		Assert.Equal(2, cornerVisits);
	}

	[Fact]
	public void DragPansTheCameraWithinItsBoundsAndTheSwitchButtonFollowsAgain()
	{
		string output = Run("wait 1", "drag 512 329 312 329", "show");
		Assert.Contains("state EXPLORE", output);
		Assert.InRange(Position(output, "camera").x, 3, 7);
		output = Run("drag 900 650 100 650", "show");
		Assert.InRange(Position(output, "camera").x, 14, 15);
		output = Run("click SwitchPonyButton", "wait 1", "show");
		Assert.Contains("state FOLLOW_PONY focus Pony1", output);
		Assert.InRange((Position(output, "camera") - Position(output, "pony Pony1") - new Vector3(0, 8, -14)).magnitude, 0, 1);
	}

	[Fact]
	public void TappingAPonyFocusesItForDressup()
	{
		Assert.Contains("state FOLLOW_PONY", TapOn("pony Pony0") + Run("show"));
		string output = Dressup() + Run("show");
		Assert.Matches("sound Pony0 (hello|letsDressUp)", output);
		Assert.Contains("state DRESSUP focus Pony0", output);
		Assert.Matches("pony Pony1 off(.|\n)*pony Pony2 off(.|\n)*pony Pony3 off", output);
		Assert.Contains("turned 240 IdleDressup", Line(output, "pony Pony0"));
		Assert.InRange((Position(output, "camera") - Position(output, "pony Pony0") - new Vector3(0, 6.3f, -11)).magnitude, 0, 0.1f);
		Assert.Contains("SwitchPonyImage off BackArrowImage on CarrotButton on CarrotImage off ItemPanel on", output);
		// 145 grid cells at the stub UIGrid's 200-unit spacing put the last one at 144 × 200 =
		// 28800.
		Assert.Contains("shows 145 items, the last ItemButton144 at (28800.0, 0.0, 0.0)", output);
		// A pony in dressup must not move: its position after three more seconds is still the
		// same.
		Assert.Equal(Position(output, "pony Pony0"), Position(Run("wait 3", "show"), "pony Pony0"));
	}

	[Fact]
	public void InDressupEachTapPlaysOneOfSevenReactionsAndFlyNeedsWings()
	{
		string output = Dressup();
		for (int i = 0; i < 7; i++)
		{
			output += TapOn("pony Pony0") + Run("wait 2.5");
		}
		Assert.Equal(2, Regex.Matches(output, "sound Pony0 beautify").Count);
		Assert.DoesNotContain("sound Pony0 fly", output);
		output = Run("click ItemButton6");
		for (int i = 0; i < 7; i++)
		{
			output += TapOn("pony Pony0") + Run("wait 2.5");
		}
		// After ItemButton6, seven taps must give each of the seven voices exactly once; the
		// trailing \n keeps one name from matching a longer one.
		foreach (string voice in new[] { "beautify", "friend", "nice", "pretty", "playing", "great", "fly" })
		{
			Assert.Single(Regex.Matches(output, "sound Pony0 " + voice + "\n"));
		}
	}

	[Fact]
	public void AnItemButtonDressesTheFocusPonyAndTheNextStartShowsIt()
	{
		Dressup();
		string output = Run("click ItemButton1", "click ItemButton10", "click ItemButton2", "show");
		Assert.EndsWith("wears tail0/mat2 hair1/mat10", Line(output, "pony Pony0"));
		Assert.Contains("Pony0HAIR=10 Pony0TAIL=2", output);
		// Simulated restart: the new Player must show Pony0 still dressed from saved prefs, while
		// Pony1 wears nothing.
		player = null;
		output = Run("show");
		Assert.EndsWith("wears tail0/mat2 hair1/mat10", Line(output, "pony Pony0"));
		Assert.EndsWith("wears", Line(output, "pony Pony1"));
	}

	[Fact]
	public void TheSwitchButtonMovesFocusAndWrapsButLeavesDressupOnTheSamePony()
	{
		// Three clicks from Pony0 reach Pony3; the next one wraps back to Pony0.
		string output = Run("wait 1", "click SwitchPonyButton", "click SwitchPonyButton", "click SwitchPonyButton", "show");
		Assert.Contains("focus Pony3", output);
		Assert.Contains("focus Pony0", Run("click SwitchPonyButton", "wait 1.5", "show"));
		output = Dressup() + Run("wait 6.5", "show");
		Assert.Contains("state DRESSUP focus Pony0", output);
		Assert.Contains("scale 1.30", output);
		output = Run("click SwitchPonyButton", "show");
		Assert.Contains("state FOLLOW_PONY focus Pony0", output);
		Assert.Contains("SwitchPonyImage on BackArrowImage off", output);
		Vector3 before = Position(output, "pony Pony1");
		output = Run("wait 2", "show");
		Assert.Contains("on", Line(output, "pony Pony1"));
		Assert.EndsWith("Trot wears", Line(output, "pony Pony1"));
		Assert.InRange((Position(output, "pony Pony1") - before).magnitude, 1, 7);
		// Pony0 is expected about 25 units further along -x than Pony1's earlier spot, give or
		// take the same 1 to 7 units of travel.
		Assert.InRange((Position(output, "pony Pony0") - before + new Vector3(25, 0, 0)).magnitude, 1, 7);
	}

	[Fact]
	public void AChestUnlocksAnItemThatRisesAndIsTappedAwayAndANewChestComes()
	{
		Run("wait 0.5");
		Vector3 spot = Position(Run("show"), "chest Chest");
		// Tapping the chest twice must still play chestOpen only once.
		string output = TapOn("chest Chest") + TapOn("chest Chest") + Run("wait 2", "show");
		Assert.Single(Regex.Matches(output, "sound Chest chestOpen"));
		Assert.Contains("highestUnlockedDressupItem=145", output);
		// The unlocked item rises 5 units above the chest. The sparkles appear at that spot, and
		// the particles left after tapping appear 3.5 units above the chest.
		Assert.Equal(spot + new Vector3(0, 5, 0), Position(output, "item hair16(Clone)"));
		Assert.Contains("effect Sparkles(Clone) at " + (spot + new Vector3(0, 5, 0)), output);
		output = TapOn("item hair16") + Run("wait 4.5", "show");
		Assert.DoesNotContain("\nitem ", output);
		Assert.Contains("effect Particles(Clone) at " + (spot + new Vector3(0, 3.5f, 0)), output);
		Assert.Single(Regex.Matches(output, "\nchest "));
		Assert.NotEqual(spot, Position(output, "chest Chest(Clone)"));
	}

	[Fact]
	public void OnceTheLastItemIsUnlockedAChestGivesACarrot()
	{
		// 149 is preset as the highest unlocked item, so the chest gives a carrot instead of an
		// item and the count stays at 149.
		PlayerPrefs.SetInt("highestUnlockedDressupItem", 149);
		string output = Run("wait 0.5") + TapOn("chest Chest") + Run("show");
		Assert.Contains("prefs carrotNum=1 highestUnlockedDressupItem=149", output);
		Assert.Contains("effect CarrotInChest(Clone)", output);
		Assert.DoesNotContain("\nitem ", output);
	}

	[Fact]
	public void TheCarrotButtonFeedsThePoniesAndComesBackAfterSixAndAHalfSeconds()
	{
		PlayerPrefs.SetInt("carrotNum", 2);
		string output = Run("wait 1", "click CarrotButton", "show");
		// Four yummy sounds, one from each pony, for a single click.
		Assert.Equal(4, Regex.Matches(output, "sound Pony. yummy").Count);
		Assert.EndsWith("Eat wears", Line(output, "pony Pony0"));
		Assert.InRange((Position(output, "effect Carrot(Clone)") - Position(output, "pony Pony0")).magnitude, 1.5f, 2.5f);
		Assert.Contains("CarrotImage off", output);
		Assert.Contains("carrot button clickable False label 1", output);
		output = Run("wait 4", "show");
		Assert.DoesNotContain("Carrot(Clone)", output);
		Assert.Contains("effect Particles(Clone)", output);
		// 6.6 seconds after the click in total, just past the six and a half after which the
		// button comes back.
		output = Run("wait 2.6", "show");
		Assert.Contains("carrot button clickable True label 1", output);
		Assert.Contains("CarrotImage on", output);
	}

	[Fact]
	public void TheLastCarrotLeavesTheButtonOff()
	{
		PlayerPrefs.SetInt("carrotNum", 1);
		string output = Run("wait 1", "click CarrotButton", "wait 7", "show", "click CarrotButton");
		Assert.Contains("prefs carrotNum=0 ", output);
		Assert.Contains("carrot button clickable False label 0", output);
		Assert.Contains("CarrotButton is not clickable", output);
	}

	[Fact]
	public void TheTutorialPromptsATapThenDrawsTheCameraToTheChestThenHintsTheSwitchButton()
	{
		// Waits add up: the tap prompt comes by 7.2 s, the chest prompt by 23.2 s and the switch
		// hint by 35.2 s, and the hint is off again by 36.7 s.
		Assert.Contains("sound TutorialManager tapAPony", Run("wait 7.2"));
		string output = Run("wait 14", "wait 2", "show");
		Assert.Contains("sound TutorialManager treasureChest", output);
		Assert.Contains("state EXPLORE", output);
		Assert.Contains("TutorialChest on", output);
		Assert.Contains("camera at (-10.0, 8.0, 26.0)", output);
		output = Run("wait 12", "show");
		Assert.Contains("sound TutorialManager ponyButton", output);
		Assert.Contains("SwitchPonyHint on", output);
		Assert.Contains("SwitchPonyHint off", Run("wait 1.5", "show"));
	}

	[Fact]
	public void BelowTheMinimumFrameRateTheQualityTiersGoOffOneByOne()
	{
		// At 20 fps the first tier goes off within 4.5 seconds; each further 4 seconds turns off
		// one more, in the order Clouds, Flowers, Grass.
		string output = Run("fps 20", "wait 4.5", "show");
		Assert.Contains("Clouds off Flowers on Grass on", output);
		Assert.Contains("billboard script enabled False", output);
		Assert.Contains("Clouds off Flowers off Grass on", Run("wait 4", "show"));
		Assert.Contains("Clouds off Flowers off Grass off", Run("wait 4", "show"));
	}

	[Fact]
	public void QualityChecksStopOnceTheRateIsMet()
	{
		// Once 30 fps is reached, ten more seconds turn off nothing beyond the clouds.
		Assert.Contains("Clouds off Flowers on Grass on", Run("fps 20", "wait 4.5", "fps 30", "wait 10", "show"));
	}

	[Fact]
	public void TheGuiHelpersCloseReplayRelayAndFitTheMap()
	{
		string output = Run("click CloseButton", "show", "click CloseButton");
		Assert.Contains("Popup gone", output);
		Assert.Contains("CloseButton is not clickable", output);
		Assert.Contains("map camera rect (x:0.11, y:0.76, width:0.19, height:0.17) size 0.17", output);
		Assert.Contains("tiled sprite type Tiled", output);
		Run("wait 1");
		// One second after the tap, the panel is still moving and sits between -400 and -390; a
		// second later it has reached -300.
		Assert.InRange(Position(TapOn("pony Pony0") + Run("show"), "panel").y, -400, -390);
		output = Run("wait 1", "show");
		Assert.Contains("panel at (0.0, -300.0, 0.0) shows 145 items, the last ItemButton144 at (28800.0, 0.0, 0.0)", output);
	}

	[Fact]
	public void GizmosDrawTheWaypointsAsYellowSpheresAndEachPathAsYellowLines()
	{
		string output = Run("gizmos");
		// 16 yellow spheres and 12 yellow lines. DrawLine draws one line fewer than its points, so
		// the waypoints split into four paths of four points each would give this count. The RGBA
		// value is Unity's Color.yellow.
		Assert.Equal(16, Regex.Matches(output, @"gizmo sphere .* 1 RGBA\(1.000, 0.920, 0.016, 1.000\)").Count);
		Assert.Equal(12, Regex.Matches(output, @"gizmo line .* RGBA\(1.000, 0.920, 0.016, 1.000\)").Count);
		Assert.Contains("gizmo line (3.0, 0.0, 3.0) (3.0, 0.0, -3.0)", output);
	}
}
