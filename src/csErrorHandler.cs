using System;
using System.IO;
using UnityEngine;

// Catches the errors and exceptions the game logs and appends them to ErrorLog.txt in the save folder.
public class csErrorHandler : csSingleton<csErrorHandler>
{
    private bool mIsInited = false;

    public override void Init()
    {
        if (mIsInited)
            return;
        mIsInited = true;
        Application.logMessageReceived += OnLogMessageReceived;
    }

    private void OnLogMessageReceived(string _condition, string _stackTrace, LogType _type)
    {
        if (_type != LogType.Exception && _type != LogType.Error)
            return;
        string line = string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}: {2}\n{3}\n", DateTime.Now, _type, _condition, _stackTrace);
        File.AppendAllText(Path.Combine(Application.persistentDataPath, "ErrorLog.txt"), line);
    }
}
