// Stand-in for the NGUI user-interface plug-in, not the real one: a label's text and a sprite that can be shown or hidden.

public class UILabel : UnityEngine.MonoBehaviour {
	public string text = string.Empty;
}

public class UISprite : UnityEngine.MonoBehaviour {
}
