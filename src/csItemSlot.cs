/*
 * Holds the Image that shows an item slot's icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class csItemSlot : MonoBehaviour {
	public Image mItemImage;
}
