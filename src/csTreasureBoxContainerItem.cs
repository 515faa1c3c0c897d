/*
 * A popup that only holds references to its box, alert mark, time and button texts.
 */
using UnityEngine;
using UnityEngine.UI;
using Solrofen.Transform;

public class csTreasureBoxContainerItem : csPopup {

	public GameObject mTeasureBoxImage;
	public GameObject mExclamationMarkImage;
	public Text mTimeText;
	public Text mOpenButtonText;


	void Start () {
	}
}
