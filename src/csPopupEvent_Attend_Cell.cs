using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reward cell of the attendance and bonus popups: reward icon (Gold / Honor / Gem or an item),
/// amount and name, with the check, shadow and light decorations the popups switch.
/// </summary>
public class csPopupEvent_Attend_Cell : MonoBehaviour
{
	public Image mBackgroundImage;
	public Image mCheckImage;
	public GameObject mDecoLightImage;
	public GameObject mShadowCoverObject;
	public Image mIconImage;
	public Text mCountText;
	public Text mNameText;

	/// <summary>
	/// _value2 is a multiplier some rewards add on top of _value1 (the bonus gold of the statue);
	/// _isWaiting dims the cell while its reward is not ready.
	/// </summary>
	public void SetUIInfo(string _type, int _value1, float _value2, bool _isWaiting, string _name)
	{
		string icon = _type == "Gold" ? "Ui_Icon_Coin" : _type == "Honor" ? "Ui_Icon_Honor" : _type == "Gem" ? "Ui_Icon_Diamond" : _type;
		mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", icon);
		mCountText.text = _value2 > 0 ? string.Format("{0} (+x{1})", _value1, _value2) : _value1.ToString();
		mNameText.text = _name;
		mShadowCoverObject.SetActive(_isWaiting);
	}
}
