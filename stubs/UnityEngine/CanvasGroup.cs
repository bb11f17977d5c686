// Stand-in for UnityEngine's CanvasGroup: holds alpha, interactable and blocksRaycasts.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
