using com.ootii.Messages;
using UnityEngine;

public class CoinCom : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// In debug builds a click does nothing: no analytics event and no panel.
    /// </summary>
    public void ClickCoin()
    {
        if (!SettingsData.IsDebug())
        {
            TalkingDataAPI.getInstance().SendEvent(Events.Gold_exchange_click, 1);
            UIManager.OpenUIPrefab("PanelDuiHuan", false);
        }
    }
}
