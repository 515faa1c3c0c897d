/*
 * Holds one inventory cell's UI references: filled and empty looks, icon, count and upgrade texts,
 * and a selection cover.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class csListItemInventory_Cell : MonoBehaviour 
{
	public GameObject mEnableItemBaseObject = null;
	public GameObject mDisableItemBaseObject = null;

	public Image mIconImage = null;

	public Text mItemCountText = null;
	public Text mItemUpgradeText = null;

	public GameObject mSelectItemCoverObject = null;



	void Start () 
	{

	}
}
