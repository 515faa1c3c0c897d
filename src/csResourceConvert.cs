/*
 * Maps an item key to a dictionary with "ASSET" (a bundle name) and "FILENAME" (an icon sprite
 * name); both stay empty when nothing matches. The part of the key before the first underscore
 * picks a game-data table or a naming rule. Any other key is checked against fixed currency names,
 * then the consumable table, then the avatar table. Only those last two tables set ASSET.
 */
using UnityEngine;
using System.Collections.Generic;
using StringKeyExtensions;

public class csResourceConvert : MonoBehaviour {

	public static Dictionary<string, string> GetItemIconInfo(string _itemKey)
	{
		Dictionary<string, string> i_returnInfo = new Dictionary<string, string>();

		i_returnInfo["ASSET"] = string.Empty;
		i_returnInfo["FILENAME"] = string.Empty;

		// Split yields at least one element, so a key without an underscore uses the whole key.
		// For example, "PLAYER_GOLD" gives "PLAYER" and falls to the default branch.
		string i_itemTypeKye = _itemKey.Split('_')[0];
		
		switch(i_itemTypeKye)
		{
			case "Eq":
			{
				Dictionary<string, string> i_itemInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, _itemKey);
				if(i_itemInfo != null)
				{
					i_returnInfo["FILENAME"] = i_itemInfo["Icon"];
				}
			}
			break;
			case "Re":
			{
				Dictionary<string, string> i_itemInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card, _itemKey);
				if(i_itemInfo != null)
				{
					i_returnInfo["FILENAME"] = i_itemInfo["Icon"];
				}
			}
			break;
			case "Hero":
			{
				Dictionary<string, string> i_itemInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _itemKey );
				if(i_itemInfo != null)
				{
					i_returnInfo["FILENAME"] = i_itemInfo["Post_Image"];
				}
			}
			break;
			case "Box":
			{
                 // The name is built from the key alone; for example, "Box_3" becomes
                 // "Ui_icon_RewardBox3" and ASSET stays empty.
                 i_returnInfo["FILENAME"] = _itemKey.Replace("Box_", "Ui_icon_RewardBox");
			}
			break;
			default:
			{
				switch(_itemKey)
				{
					case "PLAYER_GOLD":
					{
						i_returnInfo["FILENAME"] = "Ui_Icon_Coin";
					}
					break;
			
					case "PLAYER_BADGE":
					{
						i_returnInfo["FILENAME"] = "Ui_Icon_Honor";
					}
					break;
				
					case "PLAYER_GEM":
					{
						i_returnInfo["FILENAME"] = "Ui_Icon_Diamond";
					}
					break;
					
					case "PLAYER_KEY_SILVER":
					{
						i_returnInfo["FILENAME"] = "Ui_Icon_Key";
					}
					break;
					
					case "PLAYER_KEY_GOLD":
					{
						i_returnInfo["FILENAME"] = "Ui_Icon_GoldKey";
					}
					break;

					case "SubDungeonClearTicket":
					{
							i_returnInfo["FILENAME"] = "UI_Icon_Sweep";
					}
					break;

					default:
					{
						// A consumable entry wins over an avatar entry with the same key. An
						// unknown key returns both fields empty.
						Dictionary<string, string> i_itemInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Consumption_Item, _itemKey );
						if(i_itemInfo != null)
						{
							i_returnInfo["ASSET"] = "iconitem.assetBundle";
							i_returnInfo["FILENAME"] = i_itemInfo["Icon"];

							return i_returnInfo;
						}
						else
						{
							i_itemInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Avatar, _itemKey );
							if(i_itemInfo != null)
							{
								i_returnInfo["ASSET"] = "iconitem.assetBundle";
								i_returnInfo["FILENAME"] = i_itemInfo["Ui_Icon"];

								return i_returnInfo;
							}
						}
					}
					break;
				}
			}
			break;
		}

		return i_returnInfo;
	}
}
