// Stand-in for UnityEngine.UI's Text: holds its string and font settings; nothing is laid out or drawn.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public float lineSpacing = 1f;
        public bool resizeTextForBestFit;
        public int resizeTextMaxSize = 40;
    }
}
