// Stand-in for UnityEngine.UI's Graphic and MaskableGraphic: a UI element's colour; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }
}
