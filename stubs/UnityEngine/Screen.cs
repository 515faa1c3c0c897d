// Stand-in for Unity's Screen: a fixed landscape size the Player may change; nothing is shown.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = -2;
    }
}
