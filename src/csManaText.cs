/*
 * Pops up a signed mana change at a position and returns itself to the pool after 0.4 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
public class csManaText : csPoolObject {

	public RectTransform mRectTransform;
	public Text mValueText;

	public void ShowValueText(int _value, Vector3 _position)
	{
		mRectTransform.position = _position;
		if(0 <= _value)
		{
			mValueText.text = "+"+ _value;
		}
		else
		{
			mValueText.text = _value.ToString();
		}
		Invoke("ReturnObject", 0.4f);
	}
	public override void ReturnObject ()
	{
		base.ReturnObject();
	}
}
