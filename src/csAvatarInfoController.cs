/*
 * Turns purchased avatars into stat effects. Every Avatar table row whose secure player flag reads
 * "Y" has its Equip_Type field split on ':' into a tag and a number, which is registered as a buff
 * keyed by the avatar key. GetItemValue reads the same number as a float, and returns 0 when the
 * avatar is not bought or has no table row.
 */
using UnityEngine;
using System.Collections.Generic;



public class csAvatarInfoController{


	public static void SetAllAvatarEffect(){
		foreach (KeyValuePair<string, Dictionary<string,string>> data in csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Avatar)) {
			SetItemEffect ( data.Key );
		}
	}


	public static void SetItemEffect(string _avatarKey)
	{

		// 아바타가 구입 된 상태라면
		if (csPlayerSecure.GetInstance().GetString (_avatarKey) == "Y") {
			Dictionary<string, string> avatarData = csSingleton<csGameInfoManager>.GetInstance().GetTableData (csGameInfoManager.TABLEKEY.TABLEKEY_Avatar, _avatarKey);

			if (avatarData != null) {
				string[] equipType = avatarData ["Equip_Type"].Split (':');
				string tag = equipType [0];
				// For an Equip_Type such as "Atk:10" the tag is "Atk" and the value is 10.
				int value = int.Parse (equipType [1]);

				csSingleton<csBuffManager>.GetInstance().AddBuff (tag, string.Empty, _avatarKey, value, true);
			}
		}
	}

	public static float GetItemValue(string _avatarKey)
	{

		// 아바타가 구입 된 상태라면
		if (csPlayerSecure.GetInstance().GetString (_avatarKey) == "Y") {
			Dictionary<string, string> avatarData = csSingleton<csGameInfoManager>.GetInstance().GetTableData (csGameInfoManager.TABLEKEY.TABLEKEY_Avatar, _avatarKey);

			if (avatarData != null) {
				string[] equipType = avatarData ["Equip_Type"].Split (':');
				string tag = equipType [0];
				float value = float.Parse (equipType [1]);

				return value;
			}
		}

		return 0f;
	}

}
