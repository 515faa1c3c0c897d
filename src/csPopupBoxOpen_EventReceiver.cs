/*
 * Starts the box popup's item reveal whenever this object becomes enabled.
 */
using UnityEngine;


public class csPopupBoxOpen_EventReceiver : MonoBehaviour
{
	public csPopupBoxOpen mBoxOpenController;

	private void OnEnable()
	{
		mBoxOpenController.ShowItems ();
	}
}
