/*
 * Fills one hero combination cell from a Hero_Combi row. SetInfo hides the cell for a null row,
 * passes each of the row's two hero keys to SetHero with that side's widgets, then names the buff.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One hero combination (a Hero_Combi row): both heroes' portraits and names, owned or not, and the
/// buff they give together. A null row hides the cell.
/// </summary>
public class csPopupHeroSelect_Item : MonoBehaviour
{
	public Image mHeroImage_1;
	public Image mHeroImage_2;
	public Text mHeroNameText_1;
	public Text mHeroNameText_2;
	public GameObject mDisableCover_1;
	public GameObject mDisableCover_2;
	public Text mBuffText;

	public void SetInfo(Dictionary<string, string> _info)
	{
		gameObject.SetActive(_info != null);
		if (_info == null)
		{
			return;
		}
		SetHero(_info["Hero1"], mHeroImage_1, mHeroNameText_1, mDisableCover_1);
		SetHero(_info["Hero2"], mHeroImage_2, mHeroNameText_2, mDisableCover_2);

		Dictionary<string, string> buff = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Buff, _info["Buff"]);
		// Falls back to the raw Buff key when the Buff table has no row for it or the row has no
		// Name.
		mBuffText.text = buff != null && buff.ContainsKey("Name") ? LO.String(buff["Name"]) : _info["Buff"];
	}

	private void SetHero(string _heroKey, Image _image, Text _name, GameObject _cover)
	{
		Dictionary<string, string> hero = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _heroKey);
		if (hero != null)
		{
			_image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", hero["Img_Key"]);
			_name.text = LO.String(hero["Name"]);
		}
		// A level of 0 or below shows the cover, marking a hero the player lacks. This runs even
		// when the Hero table has no row, and the portrait and name then keep what they showed
		// before.
		_cover.SetActive(csHeroInfoManager.GetHeroLevel(_heroKey) <= 0);
	}
}
