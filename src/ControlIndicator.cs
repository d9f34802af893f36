using UnityEngine;
using TMPro;

// Shows a mapping's name, and only while the mapping is in use
public class ControlIndicator : MonoBehaviour
{
    public TextMeshProUGUI Label;

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void Setup(string mappingName)
    {
        Label.text = mappingName;
    }
}
