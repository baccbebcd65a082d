// Starts a level as the main menu would and plays it from typed commands, one a line.
using System;
using System.Globalization;

public static class Program {
	public static int Main(string[] args) {
		if (args.Length < 2) {
			Console.WriteLine("usage: <controller> <level> [easy|normal|insane] [challenge|quick]");
			return 2;
		}
		// The third argument becomes the difficulty as given, with no check against the three
		// names.
		if (args.Length > 2) gameSettings.difficultyLevel = args[2];
		// challenge and quick count only from the fourth argument on, in either order.
		gameSettings.challengeLevel = Array.IndexOf(args, "challenge") > 2;
		gameSettings.quickLevel = Array.IndexOf(args, "quick") > 2;
		Level level = new Level(args[0], args[1]);
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			// Numbers are parsed with the invariant culture, so 0.5 means a half whatever the
			// machine's locale.
			Func<int, float> n = i => float.Parse(w[i], CultureInfo.InvariantCulture);
			try {
				switch (w[0]) {
					case "quit": return 0;
					case "wait": level.wait(n(1)); break;
					case "tap": level.tap(n(1), n(2)); break;
					case "double": level.doubleTap(n(1), n(2)); break;
					case "swipe": level.swipe(n(1), n(2), n(3), n(4)); break;
					case "press": level.press(w[1]); break;
					case "send": level.send(w[1], w[2]); break;
					case "show": Console.WriteLine(level.show()); break;
					default: Console.WriteLine("unknown command: " + w[0]); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				// Only bad numbers and missing arguments are reported and skipped; any other
				// exception ends the program.
				Console.WriteLine("bad command: " + line);
			}
		}
		// End of input exits with 0, as quit does.
		return 0;
	}
}
