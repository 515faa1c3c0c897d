// Timestamps (unix seconds on the server-synced clock) for timed processes such as box opening.
public class csSolrofenTimeUtill
{
    private static csSolrofenTimeUtill _instance;

    public static csSolrofenTimeUtill GetInstance()
    {
        if (_instance == null)
            _instance = new csSolrofenTimeUtill();
        return _instance;
    }

    public int GetPlayerCommandTime()
    {
        return csSolrofenTimeSyncManager.GetInstance().GetSyncTimeStamp().IntValue();
    }

    // The finish timestamp of a process that starts now and takes _processSeconds.
    public int GetProcessTimeOffset(int _processSeconds)
    {
        return GetPlayerCommandTime() + _processSeconds;
    }

    // Seconds left until _finishTime; negative once it has passed.
    public int GetRemainTimeChecker(int _finishTime)
    {
        return _finishTime - GetPlayerCommandTime();
    }
}
