/*
 * Shows a short text toast that hides itself after a real-time delay. A new message stops the
 * running timer and starts a fresh one, so the latest message always gets its full time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solrofen.Transform;

public class csToastController : MonoBehaviour {
	[Header("▶ Default ToastMessage")]
	public GameObject mToastBaseObject;
	public Text mMessageText;

	public void ShowDefaultMessage(string _message, float _remainTime = 1.5f)
	{
		mToastBaseObject.gameObject.SetActive (false);
		StopCoroutine ("MessageDisable");
		StartCoroutine ("MessageDisable", _remainTime);

		mMessageText.text = _message;
		mToastBaseObject.gameObject.SetActive (true);
		// The base is shown only after the text is set, and the "default" trigger is then fired on
		// its Animator.
		mToastBaseObject.GetComponent<Animator>().SetTrigger("default");
	}

	public IEnumerator MessageDisable(float _time)
	{
		yield return new WaitForSecondsRealtime (_time);
		mToastBaseObject.gameObject.SetActive (false);
	}

	public void ButtonActionClose()
	{
		// The timer is stopped by name so that it cannot hide a later toast.
		StopCoroutine("MessageDisable");
		mToastBaseObject.gameObject.SetActive (false);
	}
}
