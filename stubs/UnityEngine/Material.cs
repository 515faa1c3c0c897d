// Stand-in for Unity's Material: scripts only hold references to one.
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
