using com.ootii.Messages;
using UnityEngine;

/// <summary>
/// Hides this object in debug configurations and shows it otherwise.
/// </summary>
public class SwitchCom : MonoBehaviour
{
    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
        // Registered in Awake rather than OnEnable, so an inactive object still hears the event
        // and can turn itself back on.
        MessageDispatcher.AddListener(Events.EVENT_SWITCH_CONFIG, OnSwitchConfig);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveListener(Events.EVENT_SWITCH_CONFIG, OnSwitchConfig);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Applies the current setting once, since the event only arrives on later changes.
        OnSwitchConfig(null);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnSwitchConfig(IMessage message)
    {
        this.gameObject.SetActive(!SettingsData.IsDebug());
    }
}
