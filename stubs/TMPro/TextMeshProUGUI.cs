// Stand-in for TextMeshPro's TextMeshProUGUI: a text that the scripts set and the host reads.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";

        public void SetText(string value) { text = value; }
    }
}
