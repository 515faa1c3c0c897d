/*
 * Turns the camera 84.7288 degrees about the world origin on the X axis, waits one second, then
 * eases it back. The speed starts at 130 degrees per second and falls by 100 each second.
 */
using UnityEngine;
using System.Collections;

public class csPlayGameCameraMoveController : MonoBehaviour 
{
    public Transform mTransform;


    public void MoveSceneAnimation()
    {
        // Stopping by name first keeps two loops from turning the same transform at once.
        StopCoroutine("MoveSceneAnimationLoop");
        StartCoroutine("MoveSceneAnimationLoop");
    }

    IEnumerator MoveSceneAnimationLoop()
    {
        Vector3 point = Vector3.zero;
        mTransform.RotateAround(point, Vector3.right, -84.7288f);
        
        yield return new WaitForSeconds(1.0f);


        float moveAmount = 0.0f;
        float moveDelta = 0.0f;
        float speed = 130.0f;
        float deltaTime = 0.0f;
        while (true)
        {
            deltaTime = csTimeManager.deltaTime;
            moveDelta = deltaTime * speed;
            moveAmount += moveDelta;
            // Without frame steps, speed reaches zero after 1.3 s having covered about 84.5
            // degrees. So the speed check below usually ends the motion and adds the remaining
            // angle in one step.
            speed -= deltaTime * 100.0f;
            if (moveAmount >= 84.7288f)
                break;
            if (speed <= 0.0f)
            {
                mTransform.RotateAround(point, Vector3.right, 84.7288f - (moveAmount - moveDelta));
                yield break;
            }


            mTransform.RotateAround(point, Vector3.right, moveDelta);
            yield return null;
        }

        mTransform.RotateAround(point, Vector3.right, moveAmount-84.7288f);

    }
}
