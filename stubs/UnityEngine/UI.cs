// Stand-in for the Unity engine (not Unity itself): the uGUI image that the scripts call.
namespace UnityEngine.UI
{
    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }
}
