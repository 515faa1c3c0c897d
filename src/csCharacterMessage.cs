/*
 * Shows a character's portrait, name and a message typed out one character at a time, then reports
 * back to an event receiver. ShowMessage resets the state and starts the typing coroutine, and
 * each tick moves one character from mRestMessage into the text until nothing is left.
 * ButtonActionEnter first completes the text, and on a second press hides the panel and sends the
 * tag with "Enter" to the receiver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solrofen.Transform;

public class csCharacterMessage : MonoBehaviour {
	private csEventReceiver mEventReceiver;
	public Image mCharacterImage;
	public GameObject mCharacterNameBase;
	public Text mCharacterNameText;
	public Text mMessageText;
	private bool mIsOver;
	private string mTag = string.Empty;
	private string mRestMessage = string.Empty;

	public void ShowMessage(string _message, string _characterKey, csEventReceiver _eventReceiver, string _tag)
	{
		this.gameObject.SetActive (true);
		mEventReceiver = _eventReceiver;
		mTag = _tag;
		mIsOver = false;
		mRestMessage = _message;
		mMessageText.text = string.Empty;

		// A key with no hero row hides the name plate, but the portrait is still loaded by the
		// same key.
		Dictionary<string, string> tTableData = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _characterKey);
		
		if (tTableData != null)
		{
			mCharacterNameBase.SetActive(true);
			mCharacterNameText.text = LO.String(tTableData["Name"]);
		}
		else
		{
			mCharacterNameBase.SetActive(false);
		}

		mCharacterImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite> ("herostanding.assetBundle", "Ui_Standing_"+ _characterKey);

		// The coroutine is started by name so that ButtonActionEnter can stop it by the same name.
		StartCoroutine("CoroutineUpdate");
	}
	private IEnumerator CoroutineUpdate()
	{
		while (true) {
			PushMessage();
			if(mIsOver)
			{
				yield break;
			}
			// The wait runs in real time, so Time.timeScale does not affect it. Each resume comes
			// on a later frame, so at most one character is added per frame.
			yield return new WaitForSecondsRealtime(0.01f);
		}
	}

	private void PushMessage()
	{
		if (mRestMessage.Length > 0) {
			mMessageText.text += mRestMessage [0];
			mRestMessage = mRestMessage.Remove (0, 1);
		}

		// An empty message sets mIsOver on the first tick, so the next press closes the panel at
		// once.
		if (mRestMessage.Length <= 0) {
			mIsOver = true;
		}
	}

	public void ButtonActionEnter()
	{
		if (mIsOver) {
			AudioController.Play ("Basic_Touch");
			this.gameObject.SetActive (false);
			if (mEventReceiver) {
				mEventReceiver.Listener (mTag, "Enter");
			}
		} else {
			mIsOver = true;
			StopCoroutine("CoroutineUpdate");
			mMessageText.text += mRestMessage;
			mRestMessage = string.Empty;
		}
	}
}
