// Stand-in for the Millennial Media ad SDK, not the real one: it shows no ad and says that one was requested.

public class MmediaAd {
	static MmediaAd instance = new MmediaAd();

	public static MmediaAd Instance() { return instance; }

	public void Init(string a, string b, string c, string appId, string e) { UnityEngine.Engine.output("ad sdk init " + appId); }
	public void LoadInterstitialAd(bool autoShow) { UnityEngine.Engine.output("ad requested: interstitial"); }
	public void ShowInterstitialAd() { UnityEngine.Engine.output("ad requested: show interstitial"); }
}
