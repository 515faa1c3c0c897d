public static class csEtcFuncController
{
    private const string NAVER_CAFE_URL = "https://m.cafe.naver.com";

    // Opens the game's community cafe: menu 0 is its home page, another number that menu.
    public static void ShowNaverCafe(int _menuIndex)
    {
        string url = _menuIndex == 0 ? NAVER_CAFE_URL : string.Format("{0}/{1}", NAVER_CAFE_URL, _menuIndex);
        csAndroidPlugInManager.GetInstance().MoveOtherProcess(url);
    }
}
