/*
 * Empty component: it declares no fields, methods or behaviour.
 */
using UnityEngine;

public class csShinyImageAnimator : MonoBehaviour{
	
}
