/*
 * Adds up unscaled frame time and calls FlowOneSecond once for every second that builds up. It
 * subtracts the second rather than resetting, so leftover fractions carry over.
 */
using UnityEngine;

public class csTimeSyncManager : MonoBehaviour
{
    public static csTimeSyncManager _instance;

    float mTimeCounter = 0f;

    void Start()
    {

    }

    void Update()
    {
        mTimeCounter += csTimeManager.unscaledDeltaTime;

        if (mTimeCounter >= 1f)
        {
            mTimeCounter -= 1f;
            csSolrofenTimeSyncManager.GetInstance().FlowOneSecond();
        }
    }
}
