/*
 * Moves the object toward a target transform in a coroutine, then invokes the listener once it is
 * within 0.1 units in the XY plane.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csCharacterTutoMover : MonoBehaviour {

    public csEventHandler.EventListener mListener;
    float mSpeed = 5.0f;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

    }

    public void MoveToPos( Transform _goal , csEventHandler.EventListener _listener )
    {
        StartCoroutine(MoveToTarget(_goal, _listener));
    }

    IEnumerator MoveToTarget(Transform _goal , csEventHandler.EventListener _listener )
    {
        // step is computed once before the loop, so the first frame's time fixes the distance
        // covered on every later frame.
        float step = mSpeed * Time.deltaTime;
        while (!IsArrived(_goal))
        {
            transform.position = Vector3.MoveTowards(transform.position, _goal.transform.position, step);
            yield return null;
        }
        _listener();
    }

    bool IsArrived(Transform _goal)
    {
        // Vector2.Distance ignores z, so a gap only in depth still counts as arrived.
        float dis = Vector2.Distance(_goal.transform.position, transform.position);
        if (dis < 0.1f)
            return true;

        return false;
    }
}
