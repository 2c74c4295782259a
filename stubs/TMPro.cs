// A plain stand-in for TextMeshPro, not TextMeshPro: the text the score is written to.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
