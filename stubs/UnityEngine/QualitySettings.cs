// Stand-in for UnityEngine's QualitySettings: the default quality levels, nothing rendered.
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int level = 3;

        public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int vSyncCount { get; set; } = 1;

        public static int GetQualityLevel() { return level; }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            // Ignores applyExpensiveChanges, which Unity uses for costly switches.
            level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }
}
