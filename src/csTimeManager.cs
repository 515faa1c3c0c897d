using UnityEngine;

// The game's own clock over Unity's Time: StopTime pauses play (deltaTime 0) while the game speed
// (timeScale) is kept for ContinueTime. unscaledDeltaTime runs on either way.
public static class csTimeManager
{
    private static float mTimeScale = 1f;
    private static bool mIsStopped = false;

    public static float timeScale
    {
        get { return mTimeScale; }
        set
        {
            mTimeScale = value;
            if (!mIsStopped)
                Time.timeScale = mTimeScale;
        }
    }

    public static float deltaTime
    {
        get { return mIsStopped ? 0f : Time.unscaledDeltaTime * mTimeScale; }
    }

    public static float unscaledDeltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }

    public static void StopTime()
    {
        mIsStopped = true;
        Time.timeScale = 0f;
    }

    public static void ContinueTime()
    {
        mIsStopped = false;
        Time.timeScale = mTimeScale;
    }
}
