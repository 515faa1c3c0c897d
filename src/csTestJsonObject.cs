/*
 * Creates an empty JSONObject and logs whether its keys list is null; if the list exists, it logs
 * each key with that field's value.
 */
using UnityEngine;
using Valvivel.JSON;

public class csTestJsonObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
		TestFunc ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void TestFunc() {
		JSONObject test = new JSONObject ();
		System.Collections.Generic.List<string> saveKeys = test.keys;

		if (saveKeys == null) {
			Debug.Log ("keyList null");
			return;
		}

		Debug.Log ("keyList not null");

		foreach (string key in saveKeys) {
			Debug.Log("Save Data = " + key + "  ==>  "+test.GetField (key).ToString ());
		}
	}
}
