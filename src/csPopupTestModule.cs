/*
 * Each frame, pressing Q shows the quest popup through mPopupController, passing null and an empty
 * string.
 */
using DoozyUI;
using UnityEngine;

public class csPopupTestModule : MonoBehaviour {

	public csPopupController mPopupController;

	private void Start() {

	}
	private void Update() {
		if (Input.GetKeyDown(KeyCode.Q)) {
			mPopupController.ShowPopupQuest(null, string.Empty);
		}
	}
}
