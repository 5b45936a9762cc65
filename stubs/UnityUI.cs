// Stand-in for Unity's UI package (UnityEngine.UI): components that hold their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour { public float value; }
    public class Image : MonoBehaviour { public Sprite sprite; }
}
