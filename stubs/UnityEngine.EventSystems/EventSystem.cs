// Stand-in for UnityEngine.EventSystems' EventSystem: the scene's event system; its raycasts hit nothing, as nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current
        {
            get { return FindObjectOfType<EventSystem>(); }
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }
    }

    public struct RaycastResult
    {
    }
}
