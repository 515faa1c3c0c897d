// The game's bridge to its Android plug-in.
public class csAndroidPlugInManager
{
    private static csAndroidPlugInManager _instance;

    public static csAndroidPlugInManager GetInstance()
    {
        if (_instance == null)
            _instance = new csAndroidPlugInManager();
        return _instance;
    }

    // Leaves the game for another app: a market:// store page or a web address.
    public void MoveOtherProcess(string _url)
    {
        Platform.AndroidPlatform.OpenUrl(_url);
    }
}
