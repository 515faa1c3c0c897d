/*
 * Plays "Basic_Touch" through AudioController on each click of a Button on the same object, if one
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class csSimpleSoundPlayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Button button = GetComponent<Button>();
		if(button)
		{
			button.onClick.AddListener(() => PlaySound());
		}
	}

	public void PlaySound()
	{
		AudioController.Play("Basic_Touch");
	}
}
