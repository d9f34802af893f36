// Stand-in for Unity's UI and TextMesh Pro components: plain values, nothing drawn.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = string.Empty;
        public float lineHeight = 20;

        public float preferredHeight => text.Split('\n').Length * lineHeight;
    }
}
