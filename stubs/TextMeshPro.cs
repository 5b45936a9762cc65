// Stand-in for TextMeshPro (TMPro): a text component that holds its string; nothing is drawn.
namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text;
        public void SetText(string value) => text = value;
    }
}
