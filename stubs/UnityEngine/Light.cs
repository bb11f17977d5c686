// Stand-in for UnityEngine's Light: holds its intensity; nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
    }
}
