/*
 * Maps hero type and grade codes to icon sprites loaded from the common UI bundle.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csUIResourcesUtill 
{
	public static Sprite Get_Hero_Type_Icon_Sprite( string _type)
	{
		// Unknown codes fall back to the same balance icon as "S".
		switch( _type)
		{
		case "A":
			return csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle", "Ui_Icon_AttackType");
		case "D":
			return csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle", "Ui_Icon_DefenseType");
		case "H":
			return csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle", "Ui_Icon_HealType");
		case "S":
			return csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle", "Ui_Icon_BalanceType");
		default:
			return csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle", "Ui_Icon_BalanceType");
		}
	}

	public static Sprite Get_Hero_Grade_Icon_Sprite( string _type)
	{
        // The map is rebuilt on each call; "EX" and "Ex" both select index 5.
        Dictionary<string, int> typeIndex = new Dictionary<string, int>()
        {
            { "C", 0 },
            { "R", 1 },
            { "E", 2 },
            { "U", 3 },
            { "L", 4 },
            { "EX", 5 },
            { "Ex", 5 },
            { "A", 6 },
        };

        int index;

        // The null check is needed because Dictionary.TryGetValue throws on a null key; null and
        // unknown codes reach the Epic icon at the end.
        if (_type != null && typeIndex.TryGetValue(_type, out index))
        {
            switch(index)
            {
                case 0:
                    return csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Common");
                case 1:
                    return csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Rare");
                case 2:
                    return csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Epic");
                case 3:
                    return csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Unique");
                case 4:
                    return csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Legend");
                case 5:
                    return csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_EX");
                case 6:
                    return csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Legend2");
            }
        }

        return csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Epic");
	}
}
