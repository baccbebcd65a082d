// Tests of the two shared parts the first commit lacked: gameSettings (read back from an earlier run) and fxHelper.
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class SharedTests {
	/// <summary>Runs the game's host as its own process: a challenge on level1 that ends after six landings, scoring 6.</summary>
	static string runChallenge(string prefsFile) {
		// The host takes its commands on standard input and prints on standard output, so both are
		// redirected; the arguments pick level1, normal difficulty and challenge mode.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "Host.dll metController level1 normal challenge") {
			WorkingDirectory = AppContext.BaseDirectory,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		// The prefs file reaches the host through the environment, so each test decides which
		// saved scores the run starts from.
		start.Environment["PLAYERPREFS_FILE"] = prefsFile;
		using (Process p = Process.Start(start)) {
			p.StandardInput.Write("press checkHits\nwait 15\nshow\nquit\n");
			// Closing standard input marks the end of the command script for the host.
			p.StandardInput.Close();
			// The output is read to its end before waiting for exit, so the host is never left
			// blocked on a full output pipe.
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	[Fact]
	public void gameSettings_reads_back_the_best_score_of_an_earlier_run_so_setSaves_keeps_only_a_higher_one() {
		// A fresh GUID in the name gives each run its own prefs file, so no run reads a score left
		// by another.
		string file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		File.WriteAllText(file, "level1NormalScore=6\n");
		string output = runChallenge(file);
		// The stored best is 6 and the run scores 6, so a tie is no record and the file must come
		// back unchanged.
		Assert.Contains("scoreNum 6, levelScore 6, endLevel True", output);
		Assert.DoesNotContain("menu newRecord", output);
		Assert.Equal("level1NormalScore=6", File.ReadAllText(file).Trim());

		// A lower stored best of 5 makes the run's 6 a new record, and the easy key that the run
		// never touches must survive the rewrite.
		File.WriteAllText(file, "level1NormalScore=5\nlevel1EasyScore=3\n");
		output = runChallenge(file);
		Assert.Contains("menu newRecord", output);
		Assert.Contains("level1NormalScore=6", File.ReadAllText(file));
		Assert.Contains("level1EasyScore=3", File.ReadAllText(file));
	}

	[Fact]
	public void fxHelper_missile_joins_the_list_plays_its_launch_sound_falls_and_leaves_the_list_at_the_trigger() {
		Level l = Play.started(Play.start("metController", "level1"));
		Play.freeze(l);
		// The tap at (20, 400) must launch exactly one missile, which Assert.Single checks.
		l.tap(20, 400);
		GameObject missile = Assert.Single(fxHelper.Instance.missileList);
		Assert.True(Play.said("sound missile"));
		Assert.Contains("missile", missile.name);
		float y = Level.screenOf(missile).y;
		l.frame();
		// In Unity screen space y grows upward, so a smaller y after one frame means the missile
		// fell.
		Assert.True(Level.screenOf(missile).y < y);
		Play.until(l, () => fxHelper.Instance.missileList.Count == 0);
		// The missile leaves the list but is only hidden, so its renderer can still be read.
		Assert.False(missile.renderer.enabled);
	}

	[Fact]
	public void fxHelper_flashStarted_is_true_during_a_flash_and_false_after_it() {
		Level l = Play.start("metController", "level1");
		fxHelper.Instance.whiteFlash();
		Assert.True(fxHelper.Instance.flashStarted);
		Assert.NotNull(l.find("whiteFlash"));
		// After 0.6 seconds the flash must have ended and its object been removed.
		l.wait(0.6f);
		Assert.False(fxHelper.Instance.flashStarted);
		Assert.Null(l.find("whiteFlash"));
	}
}
