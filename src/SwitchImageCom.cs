using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps in the debug sprite once at Start. A later config change does not swap it back.
/// </summary>
[RequireComponent(typeof(Image))]
public class SwitchImageCom : MonoBehaviour
{
    public Sprite spriteDebug;

    // Start is called before the first frame update
    void Start()
    {
        if (SettingsData.IsDebug())
        {
            Image image = GetComponent<Image>();
            // With no debug sprite assigned, the prefab's own sprite stays.
            if (image != null && spriteDebug != null)
            {
                image.sprite = spriteDebug;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
