using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the start does, on typed commands, and reads what the player printed.
static class Play
{
	/// <summary>
	/// One log and one static Player serve every test, which is why parallel test runs are turned
	/// off for the assembly.
	/// </summary>
	static StringWriter log;

	// Adds the first five vikings of the selection to the team and presses Start.
	public const string TeamAndStart = "click 410 65\nclick 410 65\nclick 410 65\nclick 410 65\nclick 410 65\nclick 690 65\n";

	public static string Log { get { return log.ToString(); } }

	public static void Fresh()
	{
		Player.Reset();
		Player.Out = log = new StringWriter();
		// These statics outlive a reset, so a pause or defence buff from one test would carry into
		// the next.
		PauseMenu.isPaused = Tutorial.isPaused = false;
		Viking.pDef = 0;
	}

	public static string Start(int scene, string commands = "")
	{
		Fresh();
		Game.Register();
		Player.Load(scene);
		return Do(commands);
	}

	// Runs more commands; a test fails when the log shows an exception.
	public static string Do(string commands)
	{
		// Only text logged by these commands is returned.
		int from = Log.Length;
		Player.Run(new StringReader(commands));
		Assert.DoesNotContain("Exception", Log);
		return Log.Substring(from);
	}

	// The click point of the first listing line that contains the text.
	public static string At(string listing, string text)
	{
		string line = listing.Split('\n').First(l => l.Contains(text));
		// Points may be negative.
		return Regex.Match(line, @" at (-?\d+ -?\d+)").Groups[1].Value;
	}

	public static void Step(float seconds)
	{
		// Written with a point, such as 0.5, whatever the machine's culture.
		Do("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}
}
