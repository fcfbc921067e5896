	/*
	 * Keeps the object holding this component alive when later scenes load.
	 */
	using UnityEngine;

public class Intro_Script : MonoBehaviour {
	void Start () {
		DontDestroyOnLoad(this);
	}

	void Update () {
	}
}
