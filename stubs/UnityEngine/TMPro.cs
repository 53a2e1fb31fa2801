// Stand-in for the Unity engine's TextMesh Pro (not the package): the members that the scripts call.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Center }

    public class TMP_Text : Behaviour
    {
        public string text = "";
        public float fontSize = 36;
        public Color32 color = new Color32(255, 255, 255, 255);
        public TextAlignmentOptions alignment;
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }
}
