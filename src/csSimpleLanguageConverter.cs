/*
 * On Start, sets a Text to LO.String(mLanguageKey). When no Text is assigned, it uses the Text on
 * this object, and does nothing if there is none.
 */
using UnityEngine;
using UnityEngine.UI;

public class csSimpleLanguageConverter : MonoBehaviour
{
	public Text mText = null;
	public string mLanguageKey = string.Empty;

	// Use this for initialization
	void Start()
	{
		ConvertLanguage();
	}

	public void ConvertLanguage()
	{
		if(mText == null)
			mText = gameObject.GetComponent<Text>();

		if(mText == null)
			return;
					
		mText.text = LO.String(mLanguageKey);
	}
}
