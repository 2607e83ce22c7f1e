// Stand-in for TextMeshPro (TMPro): text labels that keep their text, colours and visible character count (no picture).
using System.Globalization;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private Color m_color = Color.white;
        [SerializeField] private Color m_faceColor = Color.white;
        [SerializeField] private int m_maxVisibleCharacters = 99999;

        public string text { get { return m_text; } set { m_text = value; } }

        public Color color { get { return m_color; } set { m_color = value; } }

        public Color faceColor { get { return m_faceColor; } set { m_faceColor = value; } }

        public int maxVisibleCharacters { get { return m_maxVisibleCharacters; } set { m_maxVisibleCharacters = value; } }

        // Fills the {0}-style slots of format with the numbers given.
        public void SetText(string format, float arg0)
        {
            text = string.Format(CultureInfo.InvariantCulture, format, arg0);
        }

        public void SetText(string format, float arg0, float arg1)
        {
            text = string.Format(CultureInfo.InvariantCulture, format, arg0, arg1);
        }
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    // The box a TextMeshPro lays its text in.
    public class TextContainer : MonoBehaviour
    {
        public float width;
    }
}
