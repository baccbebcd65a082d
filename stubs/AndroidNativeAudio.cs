// Stand-in for the Android native audio plug-in, not the real one: it says on standard output which file it plays.
using System.Collections.Generic;

public static class AndroidNativeAudio {
	static List<string> files = new List<string>();
	static bool pooled;

	public static void makePool(int maxStreams) { pooled = true; }

	public static int load(string file) {
		files.Add(file);
		return files.Count - 1;
	}

	public static void play(int id, float left, float right = -1f, int priority = 1, int loop = 0, float rate = 1f) {
		if (pooled && id >= 0 && id < files.Count) UnityEngine.Engine.output("native sound " + files[id]);
	}

	public static void releasePool() {
		pooled = false;
		files.Clear();
	}
}
