/*
 * Each frame, copies the target's world position and local scale onto this object, whenever a
 * target is set.
 */
using UnityEngine;

public class csTutoObjectScaler : MonoBehaviour {

	public GameObject mTargetObject;

	void Update () {
		if(this.mTargetObject != null)
		{
			this.transform.position = this.mTargetObject.transform.position;
			this.transform.localScale = this.mTargetObject.transform.localScale;
		}

	}
}
