using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short text in a hint panel on top of the others, which goes away by itself.
/// </summary>
public class UIHintMessage : MonoBehaviour
{
    public Text textContent;

    public static void Show(string text, float seconds = 2f)
    {
        GameObject go = UIManager.OpenUIPrefab("PanelHintMessage", false);
        go.GetComponent<UIHintMessage>().textContent.text = text;
        Destroy(go, seconds);
    }
}
