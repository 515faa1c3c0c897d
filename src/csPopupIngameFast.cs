/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class csPopupIngameFast : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
