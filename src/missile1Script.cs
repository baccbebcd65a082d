using UnityEngine;

public class missile1Script : MonoBehaviour {
	public AudioSource missile1Sound;

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Plays the launch sound, with missile1Sound set in the inspector.
	/// </summary>
	void missileStart() {
		missile1Sound.Play ();
	}
}
