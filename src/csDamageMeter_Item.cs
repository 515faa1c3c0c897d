using UnityEngine;
using UnityEngine.UI;

using eKingMakerGame.KingContents;

/// <summary>
/// Item element of the damage meter list; it holds no state.
/// </summary>
public class csDamageMeter_Item : MonoBehaviour
{
// Use this for initialization
	private void Start ()
	{
	}

	// Update is called once per frame
	private void Update ()
	{
	}
}
