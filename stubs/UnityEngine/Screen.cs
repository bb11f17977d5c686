// Stand-in for UnityEngine's Screen: a fixed 1280x720 landscape screen that a test may resize.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 160f;
    }
}
