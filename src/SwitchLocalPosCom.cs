using UnityEngine;

/// <summary>
/// Moves to the debug position once at Start. The original position is not kept.
/// </summary>
public class SwitchLocalPosCom : MonoBehaviour
{
    public Vector3 posDebug;

    // Start is called before the first frame update
    void Start()
    {
        if (SettingsData.IsDebug())
        {
            transform.localPosition = this.posDebug;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
