using UnityEngine;

public class SampleSingleton : MonoBehaviour {

	public static SampleSingleton Instance = null;
	
	void Awake() {
		// Keeps the first instance; later ones log an error and are not registered.
		if (Instance != null) {
			Debug.LogError("Instance != null");
			return;
		}
		Instance = this;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
